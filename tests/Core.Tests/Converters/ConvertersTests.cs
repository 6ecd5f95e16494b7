/*
 * Checks the app's value converters against fixed inputs and expected pt-BR text, plus one
 * converter used through XAML markup. Converters that read an application resource get it through
 * App, which installs a bare platform if none exists and then replaces Application.Current with a
 * new Application holding just that one resource. The constructor switches the thread to pt-BR
 * before each test, and Dispose puts back the earlier culture and clears Application.Current, so
 * no resource set by one test is seen by the next.
 */
using System;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms.Internals;
using Core.Converters;
using Core.Fonts;
using Core.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xunit;

namespace Core.Tests.Converters
{
    /// <summary>
    /// The converters with a rule. Application.Current is global, so every test that sets it runs
    /// in this one collection.
    /// </summary>
    [Collection("Application.Current")]
    public class ConvertersTests : IDisposable
    {
        /// <summary>
        /// In pt-BR the decimal separator is a comma, which is why every expected number below
        /// reads "8,50" and not "8.50".
        /// </summary>
        static readonly CultureInfo Pt = new CultureInfo("pt-BR");
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the culture in force
        /// before Pt is set, and Dispose restores it.
        /// </summary>
        readonly CultureInfo _culturaAnterior = CultureInfo.CurrentCulture;

        /// <summary>
        /// xUnit makes a new instance for each test, so every test starts under pt-BR.
        /// </summary>
        public ConvertersTests() => CultureInfo.CurrentCulture = Pt;

        public void Dispose()
        {
            CultureInfo.CurrentCulture = _culturaAnterior;
            // Clearing it leaves the next test with no Application at all until it calls App,
            // which the test with no resource relies on.
            Application.Current = null;
        }

        // Forms hands converters the UI culture; they format in CurrentCulture (pt-BR here), so the
        // culture passed is the invariant one and must not show.
        static object Converter(IValueConverter conversor, object valor) => conversor.Convert(valor, typeof(object), null, CultureInfo.InvariantCulture);

        /// <summary>
        /// Reading PlatformServices throws when no platform is set; only in that case are the proxy
        /// and the resources provider installed, so a platform already in place is kept.
        /// </summary>
        static void App(string chave, object valor)
        {
            try { _ = Device.PlatformServices; }
            catch (InvalidOperationException)
            {
                Device.PlatformServices = DispatchProxy.Create<IPlatformServices, Plataforma>();
                DependencyService.Register<ISystemResourcesProvider, RecursosDoSistema>();
            }
            (Application.Current = new Application()).Resources[chave] = valor;
        }

        public class RecursosDoSistema : ISystemResourcesProvider
        {
            /// <summary>
            /// An empty dictionary: these tests need no system styles, only the single resource App
            /// adds.
            /// </summary>
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        /// <summary>
        /// Just enough platform for a bare Application (its constructor scans the assemblies):
        /// used only when no test has started the stand-in phone.
        /// </summary>
        public class Plataforma : DispatchProxy
        {
            /// <summary>
            /// GetAssemblies is answered with every assembly loaded in the domain; any other member
            /// gives the default of a value-type return (false for a bool, 0 for an int) and null
            /// for void or reference types.
            /// </summary>
            protected override object Invoke(MethodInfo metodo, object[] argumentos)
                => metodo.Name == nameof(IPlatformServices.GetAssemblies) ? AppDomain.CurrentDomain.GetAssemblies()
                 : metodo.ReturnType.IsValueType && metodo.ReturnType != typeof(void) ? Activator.CreateInstance(metodo.ReturnType) : null;
        }

        // Nota: casas decimais do recurso ParamCasasDecimaisNotas

        [Fact]
        public void Nota_usa_as_casas_do_recurso_Int16_do_App_xaml()
        {
            // A short 2 means two places, so 8.5 shows as "8,50".
            App("ParamCasasDecimaisNotas", (short)2);
            Assert.Equal("8,50", Converter(new ParamCasasDecimaisNotasConverter(), 8.5));
        }

        [Fact]
        public void Nota_usa_as_casas_do_parametro_da_escola_em_texto()
        {
            // The same resource as the text "1" is parsed to one place; 7.25 is expected as "7,3",
            // so the midpoint rounds up here.
            App("ParamCasasDecimaisNotas", "1");
            Assert.Equal("7,3", Converter(new ParamCasasDecimaisNotasConverter(), 7.25));
        }

        [Fact]
        public void Nota_sem_recurso_ou_com_parametro_ilegivel_usa_duas_casas()
        {
            // This first call runs before App, with no Application, and the one after has the
            // unreadable "x"; both must fall back to two places.
            Assert.Equal("7,00", Converter(new ParamCasasDecimaisNotasConverter(), 7.0));
            App("ParamCasasDecimaisNotas", "x");
            Assert.Equal("7,00", Converter(new ParamCasasDecimaisNotasConverter(), 7.0));
        }

        /// <summary>
        /// A hidden grade arrives as null and must give empty text, not "0,00".
        /// </summary>
        [Fact]
        public void Nota_escondida_fica_sem_texto()
            => Assert.Equal(string.Empty, Converter(new ParamCasasDecimaisNotasConverter(), null));

        // Foto da pessoa

        [Fact]
        public void Foto_da_pessoa_e_a_url_de_foto_de_perfil_com_o_codigo()
            => Assert.Equal($"{AppConfig.ApiRoboFotoPerfilUrl}/42", Converter(new CdPessoaToLinkImagemConverter(), 42));

        /// <summary>
        /// Code 0 means no person, so the placeholder image is expected instead of the profile URL
        /// ending in "/0".
        /// </summary>
        [Fact]
        public void Sem_pessoa_a_foto_e_o_placeholder()
            => Assert.Equal("icon_placeholder.png", Converter(new CdPessoaToLinkImagemConverter(), 0));

        // Tamanhos

        [Theory]
        [InlineData(512L, "512 B")]
        [InlineData(1536L, "1,5 KB")]
        [InlineData(2048000L, "2 MB")]
        [InlineData(0L, "0 B")]
        public void Tamanho_baixado_ou_total_em_bytes_fica_legivel(long bytes, string texto)
            => Assert.Equal(texto, Converter(new TotalDownloadToHumanizerConverter(), bytes));

        /// <summary>
        /// The nullable int path: 1536 reads like the long converter's result, and null gives empty
        /// text rather than "0 B".
        /// </summary>
        [Fact]
        public void Tamanho_do_anexo_em_bytes_fica_legivel_e_sem_tamanho_fica_vazio()
        {
            Assert.Equal("1,5 KB", Converter(new BitsToHumanizeConverter(), (int?)1536));
            Assert.Equal(string.Empty, Converter(new BitsToHumanizeConverter(), null));
        }

        // Status do recado enviado

        [Fact]
        public void Recado_pendente_mostra_relogio_cinza()
        {
            // The grey comes from the CorTextoSecundario resource, so it is set before converting;
            // the icon converter gets Inclusao and the color converter gets 1.
            App("CorTextoSecundario", Color.Gray);
            Assert.Equal(FontAwesome.ClockO, Converter(new StatusRecadoMensagemEnviadaToIconConverter(), (int)RecadoEnum.Status.Inclusao));
            Assert.Equal(Color.Gray, Converter(new StatusRecadoMensagemEnviadaToColorConverter(), 1));
        }

        [Fact]
        public void Recado_enviado_mostra_check_na_cor_principal()
        {
            // Status 2 is sent: check icon in CorPrincipal, set to red here so it cannot be
            // mistaken for a default color.
            App("CorPrincipal", Color.Red);
            Assert.Equal(FontAwesome.FaCheck, Converter(new StatusRecadoMensagemEnviadaToIconConverter(), 2));
            Assert.Equal(Color.Red, Converter(new StatusRecadoMensagemEnviadaToColorConverter(), 2));
        }

        // Ícones do menu e da linha do tempo: o da tela vazia de cada tela

        [Theory]
        [InlineData("MENU-BOLETIM", "BarChart")]
        [InlineData("MENU-AULA", "FileTextO")]
        [InlineData("MENU-MENSALIDADE", "Barcode")]
        [InlineData("MENU-HORARIO", "ClockO")]
        [InlineData("MENU-RECADO", "CommentsO")]
        [InlineData("MENU-NOTICIA", "Newspaper")]
        [InlineData("MENU-CURSO", "Graduation")]
        [InlineData("MENU-AVALIACAO-INSTITUCIONAL", "Star")]
        [InlineData("MENU-MATERIAL-APOIO", "Download")]
        [InlineData("MENU-CANTINA", "FaCutlery")]
        [InlineData("MENU-TAREFA", "FaBook")]
        [InlineData("MENU-ROTINA", "ListUl")]
        [InlineData("MENU-CONFIGURACAO", "Cog")]
        [InlineData("CHAVE-DESCONHECIDA", "AngleRight")]
        public void Menu_mostra_o_icone_da_sua_tela(string chave, string glifo)
            => Assert.Equal(typeof(FontAwesome).GetField(glifo).GetValue(null), Converter(new ChaveMenuToIconeConverter(), chave));

        /// <summary>
        /// The expected glyph is read by field name from FontAwesome; rule 99 matches none of the
        /// listed rules and must fall back to Bell.
        /// </summary>
        [Theory]
        [InlineData(1, "Barcode")]
        [InlineData(5, "FileTextO")]
        [InlineData(6, "BarChart")]
        [InlineData(7, "Download")]
        [InlineData(10, "Newspaper")]
        [InlineData(11, "CommentsO")]
        [InlineData(14, "Star")]
        [InlineData(15, "ListUl")]
        [InlineData(16, "FaBook")]
        [InlineData(99, "Bell")]
        public void Linha_do_tempo_mostra_o_icone_da_tela_da_regra(int regra, string glifo)
            => Assert.Equal(typeof(FontAwesome).GetField(glifo).GetValue(null), Converter(new TipoTimelineToIconeConverter(), regra));

        // Vencimento

        [Fact]
        public void Vencimento_da_mensalidade_em_texto()
            => Assert.Equal("Vencimento em 10/03/2024",
                Converter(new MensalidadeVencimentoToTextoConverter(), new DateTimeOffset(2024, 3, 10, 0, 0, 0, TimeSpan.FromHours(-3))));

        // Visibilidade

        [Fact]
        public void Contagem_booleano_nulo_e_texto_vazio_dao_a_visibilidade()
        {
            // One input for each visibility converter; of note, a blank but non-null string still
            // counts as present for NullToBooleanInverterConverter.
            Assert.Equal(false, Converter(new BooleanInverterConverter(), true));
            Assert.Equal(true, Converter(new CountToBooleanConverter(), 3));
            Assert.Equal(true, Converter(new CountToBooleanInverterConverter(), 0));
            Assert.Equal(true, Converter(new IsNullToBooleanConverter(), null));
            Assert.Equal(false, Converter(new NullToBooleanInverterConverter(), " "));
            Assert.Equal(true, Converter(new StringIsNullInverterConverter(), "http://x"));
        }

        [Fact]
        public void Avaliacao_com_status_aparece_verde_quando_respondida()
        {
            // No status means not answered (false); status 2 is answered, shown true and in the
            // CorPresenca green.
            App("CorPresenca", Color.Green);
            Assert.Equal(false, Converter(new AvaliacaoInstitucionalSnRespondidaConverter(), null));
            Assert.Equal(true, Converter(new AvaliacaoInstitucionalSnRespondidaConverter(), 2));
            Assert.Equal(Color.Green, Converter(new AvaliacaoInstitucionalStatusCorConverter(), 2));
        }

        // Forma de marcação {converters:X}

        [Fact]
        public void Conversor_em_marcacao_devolve_ele_mesmo()
        {
            // {converters:CountToBooleanConverter} only works if the converter is also a markup
            // extension giving itself; a Count of 0 must then hide the label.
            var label = new Label().LoadFromXaml(
                "<Label xmlns=\"http://xamarin.com/schemas/2014/forms\" xmlns:converters=\"clr-namespace:Core.Converters;assembly=Core\" " +
                "IsVisible=\"{Binding Count, Converter={converters:CountToBooleanConverter}}\" />");
            label.BindingContext = new { Count = 0 };
            Assert.False(label.IsVisible);
        }
    }
}
