/*
 * Drives the signed-in app through side-menu items that open server pages in an embedded web view,
 * and checks the page model's link, error flags and navigation buttons against the native Android
 * web view. The helpers work in a fixed order. One taps a menu item, optionally after switching
 * profile. Another waits until the page model stops being busy. A third finds the native view by
 * walking the Forms element tree to the single custom WebView and asking the platform for its
 * renderer. The tests cover the link built for each menu, back, forward and reload (including the
 * hardware back key), adding a profile while the page is open, custom menus opened outside the
 * app, connection failures with retry, and a cancelled file chooser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.DTOs;
using Core.Droid.Renderers;
using Core.ViewModels;
using Phone;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Core.Tests.Jobs
{
    public class RecursoWebTests
    {
        // Taps the side-menu item named "menu" of marina's profile Lucas (class 7º Ano A), or of
        // another profile chosen first in "Informações do perfil".
        static void AbrirMenu(Telefone telefone, string menu, string perfil = null)
        {
            // Switching profile first changes the person in the link: the "Parecer descritivo"
            // case expects /1003 where the other menus use /1002.
            if (perfil != null)
                telefone.TocarPerfil(perfil);
            // Menus is a list of groups, so it is flattened first; Single throws if the label is
            // missing or appears more than once, so a renamed or duplicated menu fails here.
            telefone.Tocar(Aplicativo.MenuLateral.ItemSelecionadoCommand, Aplicativo.MenuLateral.Menus.SelectMany(g => g).Single(m => m.DsMenu == menu));
        }

        /// <summary>
        /// Returns the current page model only after IsBusy turns false, and asserts that the wait
        /// succeeded, so a page that never finishes loading fails at this point instead of handing
        /// back a half-loaded model.
        /// </summary>
        static RecursoWebViewModel Carregada(Telefone telefone)
        {
            var pagina = telefone.ViewModel<RecursoWebViewModel>();
            Assert.True(telefone.AguardarAte(() => !pagina.IsBusy));
            return pagina;
        }

        /// <summary>
        /// Depth-first walk that yields the element and then, recursively, every logical child, so
        /// a WebView nested inside layouts anywhere under the page is still reached.
        /// </summary>
        static IEnumerable<Element> Elementos(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(Elementos));

        // The page's web view as the phone renders it.
        static Android.Webkit.WebView Navegador(Telefone telefone)
        {
            // Single demands exactly one custom WebView on the page, and IsType demands the
            // DefaultWebViewRenderer, whose Control is the native view.
            var renderer = Platform.GetRenderer(Elementos(telefone.Pagina).OfType<Core.Controls.WebView>().Single());
            return Assert.IsType<DefaultWebViewRenderer>(renderer).Control;
        }

        [Theory]
        [InlineData("Galeria de fotos", "/pagina/galeria-foto/1002")]
        [InlineData("Terminal de acesso", "/pagina/terminal-acesso/1002")]
        [InlineData("Cardápio da semana", "/pagina/menu-customizado/601?cd_pessoa=1002")]
        [InlineData("Parecer descritivo", "/pagina/parecer-descritivo/1003", "Beatriz Costa")]
        public void MenuCarregaOLinkDoServidorNaPaginaWeb(string menu, string caminho, string perfil = null)
        {
            var telefone = Aplicativo.Logado();

            AbrirMenu(telefone, menu, perfil);
            var pagina = Carregada(telefone);

            Assert.Equal(menu, telefone.Titulo);
            Assert.False(pagina.SnErro);
            // The query string is part of the comparison: for "Cardápio da semana" the link must
            // end in /pagina/menu-customizado/601?cd_pessoa=1002.
            Assert.Equal(Servidor.Url + caminho, pagina.Link);
            // A link set on the model but never loaded into the native view fails here.
            Assert.Equal(pagina.Link, Navegador(telefone).Url);
        }

        [Fact]
        public void VoltaAvancaEAtualizaAPagina()
        {
            var telefone = Aplicativo.Logado();
            AbrirMenu(telefone, "Galeria de fotos");
            var pagina = Carregada(telefone);
            var navegador = Navegador(telefone);
            var inicio = navegador.Url;
            // On the first page only refresh is offered, because the web view has no history to go
            // back to yet.
            Assert.True(pagina.SnVisualizarAtualizarNavegacao);
            Assert.False(pagina.SnVisualizarVoltarNavegacao);

            // A link followed inside the page.
            telefone.NoPrincipal(() => navegador.LoadUrl(Servidor.Url + "/pagina/terminal-acesso/1002"));
            // The back flag follows navigation that happens inside the web view itself, without
            // any command on the model.
            Assert.True(pagina.SnVisualizarVoltarNavegacao);

            telefone.Tocar(pagina.VoltarNavegacaoCommand);
            Assert.Equal(inicio, navegador.Url);
            Assert.False(pagina.IsBusy);
            // Going back must leave the model idle and enable forward, since the page just left is
            // now ahead in the history.
            Assert.True(pagina.SnVisualizarAvancarNavegacao);

            telefone.Tocar(pagina.AvancarNavegacaoCommand);
            Assert.EndsWith("/pagina/terminal-acesso/1002", navegador.Url);
            Assert.False(pagina.SnVisualizarAvancarNavegacao);

            // The phone's back key, which the activity hands to the main page, goes back in the
            // web view and keeps the page.
            var consumida = false;
            // SendBackButtonPressed must run on the main thread; true means the page consumed the
            // key, so the app did not pop the page.
            telefone.NoPrincipal(() => consumida = Application.Current.MainPage.SendBackButtonPressed());
            Assert.True(consumida);
            Assert.Equal(inicio, navegador.Url);
            Assert.Equal("Galeria de fotos", telefone.Titulo);

            telefone.Tocar(pagina.AtualizarNavegacaoCommand);
            // One tap of refresh must record exactly one reload.
            Assert.Equal(1, navegador.Reloads);
            Assert.False(pagina.IsBusy);
        }

        [Fact]
        public void PerfilDoProprioResponsavelCarregaOSeuLinkSemODependenteAnterior()
        {
            var telefone = Aplicativo.Logado();
            AbrirMenu(telefone, "Galeria de fotos");
            Carregada(telefone);

            // Rafael, his own guardian, is added while Lucas's gallery is on screen; the page
            // reloads for him.
            telefone.AbrirPerfis();
            telefone.Tocar(Aplicativo.MenuLateral.AdicionaPerfilCommand);
            telefone.LoginManual("rafael", "rafael2024");
            // After the new login the page reloads on its own, and the model is read again because
            // the earlier one belonged to the previous load.
            var pagina = Carregada(telefone);

            Assert.False(pagina.SnErro);
            // The link carries the added profile's code, 1010, and not the 1002 of the profile
            // shown before.
            Assert.Equal(Servidor.Url + "/pagina/galeria-foto/1010", pagina.Link);
        }

        [Fact]
        public void MenuCustomizadoParaForaAbreOLinkNoAparelho()
        {
            var telefone = Aplicativo.Logado();
            // Reads the open dialog and dismisses it before returning its text, so the next step
            // starts with no dialog on screen.
            string Mensagem()
            {
                var dialogo = telefone.Dialogo;
                telefone.Responder("Ok, entendi");
                return dialogo.Message;
            }

            // Without any network the custom menu does not open the link, and a connection dialog
            // appears instead.
            telefone.Rede = NetworkAccess.None;
            AbrirMenu(telefone, "Portal da família");
            Assert.StartsWith("Sua conexão falhou ou o carregamento demorou muito?", Mensagem());

            // No app on the phone opens the link.
            telefone.Rede = NetworkAccess.Internet;
            // With DeviceState.Apps empty, no app can handle the link, so a different message
            // appears and nothing is recorded as opened.
            DeviceState.Apps.Clear();
            AbrirMenu(telefone, "Portal da família");
            Assert.Equal("Não foi possível visualizar as informações solicitadas.", Mensagem());
            Assert.Empty(telefone.LinksAbertos);

            // Once an "http" handler exists, the link opens exactly once, and the app stays on the
            // timeline because the page is shown outside it.
            DeviceState.Apps.Add("http");
            AbrirMenu(telefone, "Portal da família");
            Assert.Equal(new Uri(Servidor.Url + "/pagina/menu-customizado/602?cd_pessoa=1002"), telefone.LinksAbertos.Single());
            Assert.Equal("page: Linha do tempo [TimelineView]", telefone.Tela);
        }

        [Fact]
        public void FalhaDeConexaoMostraAMensagemNaPaginaETentaDeNovo()
        {
            var telefone = Aplicativo.Logado();
            telefone.Rede = NetworkAccess.None;

            AbrirMenu(telefone, "Terminal de acesso");
            var pagina = Carregada(telefone);

            Assert.True(pagina.SnErro);
            Assert.Equal("Parece que você não está conectado à internet. Verifique sua conexão e tente novamente.", pagina.DsMensagemErro);
            // Link stays null on failure, so the web view is given nothing to load.
            Assert.Null(pagina.Link);

            // On a network that does not reach the server.
            telefone.Rede = NetworkAccess.Local;
            // Local access means a network without internet, and it yields a different message
            // from the no-network case, so the two failures are told apart.
            telefone.Tocar(pagina.TentarNovamenteCommand);
            pagina = Carregada(telefone);
            Assert.True(pagina.SnErro);
            Assert.Equal("Sua conexão falhou ou o carregamento demorou muito? Aguarde alguns instantes e tente novamente.", pagina.DsMensagemErro);

            telefone.Rede = NetworkAccess.Internet;
            telefone.Tocar(pagina.TentarNovamenteCommand);
            // A retry creates a fresh load, so the model is fetched again before checking that the
            // error is cleared.
            pagina = Carregada(telefone);
            Assert.False(pagina.SnErro);
            Assert.EndsWith("/pagina/terminal-acesso/1002", Navegador(telefone).Url);
        }

        // The page's file input, waiting for the chosen files.
        class CampoArquivo : Java.Lang.Object, Android.Webkit.IValueCallback
        {
            /// <summary>
            /// Collects every value the web view passes back; the class derives from
            /// Java.Lang.Object so it can be handed to the Android callback API.
            /// </summary>
            public List<Java.Lang.Object> Respostas { get; } = new List<Java.Lang.Object>();
            public void OnReceiveValue(Java.Lang.Object value) => Respostas.Add(value);
        }

        [Fact]
        public void SeletorDeArquivoCanceladoRespondeAPagina()
        {
            var telefone = Aplicativo.Logado();
            AbrirMenu(telefone, "Galeria de fotos");
            Carregada(telefone);
            var navegador = Navegador(telefone);
            var campo = new CampoArquivo();

            // Calls the chrome client's file-chooser handler directly; the renderer must answer by
            // starting a single ActionChooser intent.
            telefone.NoPrincipal(() => navegador.ChromeClient.OnShowFileChooser(navegador, campo, new Android.Webkit.WebChromeClient.FileChooserParams()));
            Assert.Equal(Android.Content.Intent.ActionChooser, telefone.IntentsIniciados.Single().Action);
            // The cancelled result must use the renderer's own request code so that it reaches the
            // pending callback.
            telefone.NoPrincipal(() => telefone.Atividade.PerformActivityResult(DefaultWebViewRenderer.FileChooserRequestCode, Android.App.Result.Canceled, null));

            // The page's callback must be called exactly once, and with null.
            Assert.Null(Assert.Single(campo.Respostas));
        }
    }
}
