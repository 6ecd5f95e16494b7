using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Core.ViewModels;
using Phone;
using Xamarin.Forms;

namespace Core.Tests
{
    /// <summary>
    /// Starts the app on a fresh stand-in phone against the server stand-in, and acts as the user
    /// through the app's own pages and view models.
    /// </summary>
    public static class Aplicativo
    {
        public const string Instituicao = "501";

        /// <summary>A new phone with the app started from its launcher activity.</summary>
        public static Telefone Iniciar()
        {
            _ = Servidor.Url;
            var telefone = new Telefone();
            telefone.Iniciar();
            return telefone;
        }

        /// <summary>The view model of the page on top.</summary>
        public static T ViewModel<T>(this Telefone telefone) where T : BaseViewModel
            => (T)telefone.Pagina?.BindingContext ?? throw new InvalidOperationException("On screen: " + telefone.Tela);

        /// <summary>Runs a command of the page on top as a tap would, then waits until idle.</summary>
        public static void Tocar(this Telefone telefone, System.Windows.Input.ICommand comando, object parametro = null)
            => telefone.NoPrincipal(() => comando.Execute(parametro));

        /// <summary>The side menu's view model.</summary>
        public static MenuViewModel MenuLateral => (MenuViewModel)((MasterDetailPage)Application.Current.MainPage).Master.BindingContext;

        /// <summary>Taps the side menu's item of <paramref name="chave"/>.</summary>
        public static void AbrirMenu(this Telefone telefone, string chave)
            => telefone.Tocar(MenuLateral.ItemSelecionadoCommand, MenuLateral.Menus.SelectMany(g => g).First(m => m.DsChave == chave));

        /// <summary>The header's "Meus cursos" line opens the profiles ("Informações do perfil"), once.</summary>
        public static void AbrirPerfis(this Telefone telefone)
        {
            if (MenuLateral.TituloMenu != "Informações do perfil") telefone.Tocar(MenuLateral.AbreOpcoesCommand);
        }

        /// <summary>In the profiles, taps the item whose text starts with <paramref name="nome"/>.</summary>
        public static void TocarPerfil(this Telefone telefone, string nome)
        {
            telefone.AbrirPerfis();
            telefone.Tocar(MenuLateral.ItemSelecionadoCommand, MenuLateral.Menus.SelectMany(g => g).First(m => m.DsMenu.StartsWith(nome)));
        }

        /// <summary>
        /// Answers "Continuar" to the chosen enrolment, then waits for the new timeline: the side
        /// menu opens it without awaiting it (SelecionaMatricula), so idle alone can come first.
        /// </summary>
        public static void ConfirmarMatricula(this Telefone telefone)
        {
            var detalhe = ((MasterDetailPage)Application.Current.MainPage).Detail;
            telefone.Responder("Continuar");
            if (!telefone.AguardarAte(() => ((MasterDetailPage)Application.Current.MainPage).Detail != detalhe)) throw new TimeoutException("On screen: " + telefone.Tela);
            telefone.AguardarOcioso();
        }

        /// <summary>"Meus cursos" from the side menu: taps the enrolment <paramref name="cdMatricula"/> and confirms it.</summary>
        public static void EscolherMatricula(this Telefone telefone, int cdMatricula)
        {
            telefone.Tocar(MenuLateral.ItemSelecionadoCommand, MenuLateral.Menus.SelectMany(g => g).First(m => m.Template == 1));
            var matriculas = telefone.ViewModel<MatriculaViewModel>();
            telefone.Tocar(matriculas.SelecionaItemCommand, matriculas.Matriculas.SelectMany(g => g).Single(m => m.CdMatricula == cdMatricula));
            telefone.ConfirmarMatricula();
        }

        /// <summary>The native view drawing the first <typeparamref name="T"/> of the page on top.</summary>
        public static dynamic Nativo<T>(this Telefone telefone) where T : VisualElement
            => ((dynamic)Xamarin.Forms.Platform.Android.Platform.GetRenderer(Elementos(telefone.Pagina).OfType<T>().First())).Control;

        /// <summary><paramref name="e"/> and every element inside it.</summary>
        public static IEnumerable<Element> Elementos(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Elementos));

        /// <summary>
        /// Runs <paramref name="acao"/> while the phone's downloads stall (a connection that never
        /// answers), so that a cancel always comes before the end of the download.
        /// </summary>
        public static void ComDownloadsParados(Action acao)
        {
            var http = Android.App.DownloadManager.Http;
            Android.App.DownloadManager.Http = new HttpClient(new ConexaoParada());
            try { acao(); }
            finally { Android.App.DownloadManager.Http = http; }
        }

        class ConexaoParada : HttpMessageHandler
        {
            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage requisicao, CancellationToken token)
            {
                await Task.Delay(Timeout.Infinite, token);
                return null;
            }
        }

        /// <summary>From the login page: "Entrar", the fields typed, "Entrar" again.</summary>
        public static void LoginManual(this Telefone telefone, string usuario, string senha, string instituicao = Instituicao)
        {
            telefone.Tocar(telefone.ViewModel<LoginViewModel>().LoginManualCommand);
            var manual = telefone.ViewModel<LoginManualViewModel>();
            telefone.NoPrincipal(() =>
            {
                manual.Usuario = usuario;
                manual.Senha = senha;
                manual.Instituicao = instituicao;
            });
            telefone.Tocar(manual.LogarCommand);
        }

        /// <summary>
        /// A phone signed in as the guardian of the seed (or <paramref name="usuario"/>), with the
        /// notification prompt answered, on the synced timeline.
        /// </summary>
        public static Telefone Logado(string usuario = "marina", string senha = "talvaren123", bool ativarNotificacoes = true)
        {
            var telefone = Iniciar();
            telefone.LoginManual(usuario, senha);
            var push = telefone.ViewModel<SolicitarPushNotificationViewModel>();
            telefone.Tocar(ativarNotificacoes ? push.AtivarNotificacaoCommand : push.DesativarNotificacaoCommand);
            return telefone;
        }
    }
}
