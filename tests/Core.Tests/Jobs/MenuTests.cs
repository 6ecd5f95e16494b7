using System.Collections.Generic;
using System.Linq;
using Core.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests.Jobs
{
    public class MenuTests
    {
        internal static MenuViewModel Menu => (MenuViewModel)((MasterDetailPage)Application.Current.MainPage).Master.BindingContext;

        // The page each menu key of the seed opens (MENU-PERFIL / MENU-GERENCIAR-PERFIL: PerfilTests).
        static readonly Dictionary<string, string> Paginas = new Dictionary<string, string>
        {
            ["MENU-BOLETIM"] = "BoletimAndroidView", ["MENU-AULA"] = "AulaAndroidView", ["MENU-MATERIAL-APOIO"] = "MaterialApoioView",
            ["MENU-HORARIO"] = "HorarioView", ["MENU-TAREFA"] = "TarefaView", ["MENU-LINHA-DO-TEMPO"] = "TimelineView",
            ["MENU-MENSALIDADE"] = "MensalidadeView", ["MENU-NOTICIA"] = "NoticiaView", ["MENU-CURSO"] = "CursoView",
            ["MENU-AVALIACAO-INSTITUCIONAL"] = "AvaliacaoInstitucionalView", ["MENU-GALERIA-FOTO"] = "GaleriaFotoView",
            ["MENU-TERMINAL-ACESSO"] = "TerminalAcessoView", ["MENU-CANTINA"] = "CantinaView", ["MENU-RECADO"] = "RecadoView",
            ["MENU-CONFIGURACAO"] = "ConfiguracaoView", ["MENU-PARECER-DESCRITIVO"] = "ParecerDescritivoView", ["MENU-ROTINA"] = "RotinaView",
            ["INTERNO-MENU-CUSTOMIZADO"] = "MenuCustomizadoView"
        };

        [Fact]
        public void MenuMostraOPerfilEOsGruposDaTurmaECadaItemAbreSuaTela()
        {
            var telefone = Aplicativo.Logado();

            Assert.Equal(("Lucas Costa", "Colégio Talvaren", Servidor.Url + "/foto-perfil/1002"), (Menu.NomeAluno, Menu.NomeInstituicao, Menu.FotoAluno));
            Assert.Equal(new[] { "Meu curso", "Aplicativo", "Mensagens", "", "Ajustes" }, Menu.Menus.Select(g => g.DsGrupo));
            Assert.Equal("7º Ano A", Menu.Menus[0][0].DsMenu.Split('\n')[0]);
            Assert.Equal("Configurações", Menu.Menus.Last().Single().DsMenu);
            // Rotina and Parecer descritivo belong to Beatriz's class only.
            Assert.DoesNotContain(Menu.Menus.SelectMany(g => g), m => m.DsChave == "MENU-ROTINA");

            foreach (var item in Menu.Menus.SelectMany(g => g).ToList())
            {
                telefone.Tocar(Menu.ItemSelecionadoCommand, item);
                if (item.Template == 1)
                {
                    Assert.EndsWith("modal: Meus cursos [MatriculaView]", telefone.Tela);
                    telefone.Tocar(telefone.ViewModel<MatriculaViewModel>().VoltarCommand);
                }
                else if (item.DsChave == "INTERNO-MENU-CUSTOMIZADO" && !item.SnAbrirLinkDentroApp)
                    Assert.Contains(telefone.LinksAbertos, l => l.AbsolutePath == "/pagina/menu-customizado/602");
                else
                    Assert.Equal((Paginas[item.DsChave], 0), (telefone.Pagina.GetType().Name, telefone.Modais.Count));
            }
        }
    }
}
