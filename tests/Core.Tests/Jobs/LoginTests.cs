/*
 * Covers signing in: a manual login filling profiles, the selected profile and menus; refusals; an
 * unreachable server; QR-code login after camera permission; unreadable codes; the notification
 * choice sent on sync and kept after a restart; and opening the app store from the timeline notice
 * and the about page. The static import of Aplicativo gives direct use of MenuLateral.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using Autofac;
using Core.Interfaces;
using Core.ViewModels;
using Firebase.Iid;
using Phone;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static Core.Tests.Aplicativo;
using ZXing;

namespace Core.Tests.Jobs
{
    public class LoginTests
    {
        [Fact]
        public void LoginManualSelecionaOPrimeiroPerfilEMostraALinhaDoTempo()
        {
            var telefone = Aplicativo.Logado();

            Assert.Equal("page: Linha do tempo [TimelineView]", telefone.Tela);
            var timeline = telefone.ViewModel<TimelineViewModel>();
            // The timeline starts with ten items.
            Assert.Equal(10, timeline.Itens.Count);
            // The reply filled the store: a profile per enrolled child (the first selected), the class's menus.
            Assert.Equal(new[] { "Beatriz Costa", "Lucas Costa" },
                App.Container.Resolve<IPerfilRepository>().CarregarDados().Select(p => p.ObjPessoa.DsNome).OrderBy(n => n));
            Assert.Equal("Lucas Costa", App.Container.Resolve<IConfiguracaoRepository>().Carregar().ObjPerfilSelecionado.ObjPessoa.DsNome);
            Assert.Equal("Lucas Costa", MenuLateral.NomeAluno);
            Assert.Contains(MenuLateral.Menus.SelectMany(g => g), m => m.DsChave == "MENU-MENSALIDADE");
        }

        [Theory]
        [InlineData("marina", "", "Você precisa informar o usuário, senha e instituição para logar")]
        [InlineData("marina", "errada", "Usuário, senha ou instituição inválidos.")]
        public void LoginManualRecusadoMostraOMotivoEFicaNoLogin(string usuario, string senha, string mensagem)
        {
            var telefone = Aplicativo.Iniciar();
            // The login cannot be skipped.
            Assert.False(telefone.ViewModel<LoginViewModel>().SnNavegarSemLogin);

            telefone.LoginManual(usuario, senha);

            Assert.Equal($"Ops, algo está errado: {mensagem} [Ok, entendi]", telefone.Dialogo?.ToString());
            telefone.Responder("Ok, entendi");
            Assert.IsType<LoginManualViewModel>(telefone.Pagina.BindingContext);
            // A refused login stores no configuration.
            Assert.Null(App.Container.Resolve<IConfiguracaoRepository>().Carregar());
        }

        [Fact]
        public void LoginComOServidorForaDoArMostraAFalhaDeConexao()
        {
            var telefone = Aplicativo.Iniciar();
            // API_URL is pointed at a local port where the connection fails; finally restores it
            // even if LoginManual throws, so later tests reach the test server.
            Environment.SetEnvironmentVariable("API_URL", "http://127.0.0.1:9");
            try { telefone.LoginManual("marina", "talvaren123"); }
            finally { Environment.SetEnvironmentVariable("API_URL", Servidor.Url); }

            Assert.Equal("Ops, algo está errado: Sua conexão falhou ou o login demorou muito? Aguarde alguns instantes e tente novamente. [Ok, entendi]",
                telefone.Dialogo?.ToString());
        }

        /// <summary>
        /// A QR payload is the base64 of the UTF-8 JSON text.
        /// </summary>
        static string Qr(string json) => Convert.ToBase64String(Encoding.UTF8.GetBytes(json));

        [Fact]
        public void LoginPorQRCodePedeACameraEEntra()
        {
            var telefone = Aplicativo.Iniciar();
            var login = telefone.ViewModel<LoginViewModel>();

            telefone.Tocar(login.LoginQRCodeCommand);
            Assert.EndsWith("modal:  [SolicitarCameraView]", telefone.Tela);
            // Answering the camera prompt with "true" returns to the login page; the scanner only
            // opens on the next tap.
            telefone.Tocar(telefone.ViewModel<SolicitarCameraViewModel>().SalvarCommand, "true");
            Assert.EndsWith("modal:  [LoginView]", telefone.Tela);

            telefone.Tocar(login.LoginQRCodeCommand);
            Assert.EndsWith("modal: Acesso com QR code [LoginQRCodeView]", telefone.Tela);
            // Escanear returns true when the scanner took the code.
            Assert.True(telefone.Escanear(Qr("{\"ds_login\":\"rafael\",\"ds_senha\":\"rafael2024\",\"cd_cliente\":\"501\",\"ds_criptografia\":\"md5\"}")));

            // A successful scan leads to the notification prompt, as with a manual login.
            Assert.EndsWith("modal:  [SolicitarPushNotificationView]", telefone.Tela);
            Assert.Equal("Rafael Lima", MenuLateral.NomeAluno);
        }

        [Theory]
        [InlineData("marina:talvaren123", BarcodeFormat.QR_CODE)]
        [InlineData("{\"ds_login\":\"marina\"", BarcodeFormat.QR_CODE)]
        [InlineData("{\"ds_login\":\"marina\",\"ds_senha\":\"talvaren123\",\"cd_cliente\":\"501\",\"ds_criptografia\":\"md5\"}", BarcodeFormat.EAN_13)]
        public void LoginPorQRCodeInvalidoMostraOErroEFicaNoLogin(string texto, BarcodeFormat formato)
        {
            var telefone = Aplicativo.Iniciar();
            telefone.Permissao<Permissions.Camera>(PermissionStatus.Granted);
            telefone.Tocar(telefone.ViewModel<LoginViewModel>().LoginQRCodeCommand);

            // Only JSON texts are base64-encoded; the plain text is scanned as it stands.
            telefone.Escanear(texto.StartsWith("{") ? Qr(texto) : texto, formato);

            Assert.Equal("Ops, algo está errado: Não foi possível realizar o login [Ok, entendi]", telefone.Dialogo?.ToString());
            telefone.Responder("Ok, entendi");
            Assert.EndsWith("modal:  [LoginView]", telefone.Tela);
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void NotificacoesPerguntadasUmaVezVaoAoServidorNaSincronizacao(bool ativar)
        {
            // A new token per run lets the lookup on the server's token list find only this run's
            // record.
            FirebaseInstanceId.DeviceToken = Guid.NewGuid().ToString("N");
            var telefone = Aplicativo.Iniciar();
            telefone.LoginManual("marina", "talvaren123");
            Assert.EndsWith("modal:  [SolicitarPushNotificationView]", telefone.Tela);

            var push = telefone.ViewModel<SolicitarPushNotificationViewModel>();
            telefone.Tocar(ativar ? push.AtivarNotificacaoCommand : push.DesativarNotificacaoCommand);

            Assert.Equal("page: Linha do tempo [TimelineView]", telefone.Tela);
            // Single throws unless exactly one token was stored locally.
            var token = App.Container.Resolve<IPessoaTokenRepository>().CarregarDados().Single();
            Assert.Equal((1001, ativar), (token.CdPessoa, token.SnNotificacao));
            using (var http = new HttpClient())
            {
                var recebido = JsonNode.Parse(http.GetStringAsync(Servidor.Url + "/tokens").Result).AsArray()
                    .Single(t => (string)t["ds_token"] == FirebaseInstanceId.DeviceToken);
                // The server got the same person, device id and choice as the phone stored.
                Assert.Equal((1001, token.DsIdDispositivo, ativar), ((int)recebido["cd_pessoa"], (string)recebido["ds_id_dispositivo"], (bool)recebido["sn_notificacao"]));
            }

            // A new phone on the same folder starts from the saved data and shows only the
            // timeline, with no login modal and no notification prompt.
            var reaberto = new Telefone(telefone.Pasta);
            reaberto.Iniciar();
            Assert.Equal("page: Linha do tempo [TimelineView]", reaberto.Tela);
        }

        [Fact]
        public void AtualizarOAppAbreALojaPeloAvisoEPeloSobre()
        {
            var telefone = Aplicativo.Logado();
            var timeline = telefone.ViewModel<TimelineViewModel>();
            // The notice text counts only when its flag is set.
            Assert.Equal("Uma nova versão do app está disponível. Baixe agora!", timeline.SnTextoVersaoApp ? timeline.DsTextoVersaoApp : null);

            telefone.Tocar(timeline.AbrirLojaCommand);
            // The timeline's store button opened exactly one link.
            Assert.Equal("https://play.google.com/store/apps/details?id=com.talvaren.app", telefone.LinksAbertos.Single().ToString());

            telefone.AbrirMenu("MENU-CONFIGURACAO");
            var configuracao = telefone.ViewModel<ConfiguracaoViewModel>();
            // The setting is picked by type; the about view model is resolved right after.
            telefone.Tocar(configuracao.SelecionaItemCommand, configuracao.Configuracoes.Single(c => c.Tipo == 5));
            // With no apps installed, opening the store fails and the error dialog shows.
            DeviceState.Apps.Clear();
            telefone.Tocar(telefone.ViewModel<ConfiguracaoSobreViewModel>().AbrirLojaCommand);

            Assert.Equal("Não foi possível abrir a loja de aplicativos: Talvez você não tenha um aplicativo padrão para executar essa operação. "
                + "Acesse a loja de aplicativos e baixe manualmente a atualização. [Ok, entendi]", telefone.Dialogo?.ToString());
            // Still one link: the failed attempt recorded nothing.
            Assert.Single(telefone.LinksAbertos);
        }
    }
}
