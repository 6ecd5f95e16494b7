/*
 * Tests the settings screen, reached through the single item in the side menu's last group. The
 * Tocar helper taps a setting by name. Clearing caches goes through an action sheet whose choices
 * delete different things, checked against a file written into the app's media folder. The about
 * page shows name, version and the update notice. Signing out asks for confirmation, syncs with
 * the server and then wipes the stored configuration and Realm data; without a network it shows an
 * error and keeps everything.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using Autofac;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Core.ViewModels;
using Firebase.Iid;
using Xamarin.Essentials;
using Xunit;

namespace Core.Tests.Jobs
{
    public class ConfiguracaoTests
    {
        static ConfiguracaoViewModel AbrirConfiguracoes(Phone.Telefone telefone)
        {
            var menu = Aplicativo.MenuLateral;
            // Single throws unless the last menu group holds exactly one item.
            telefone.Tocar(menu.ItemSelecionadoCommand, menu.Menus.Last().Single());
            return telefone.ViewModel<ConfiguracaoViewModel>();
        }

        static void Tocar(Phone.Telefone telefone, ConfiguracaoViewModel configuracao, string nome)
            => telefone.Tocar(configuracao.SelecionaItemCommand, configuracao.Configuracoes.Single(c => c.Nome == nome));

        [Theory]
        [InlineData("Cache das imagens", "Imagens apagadas: O cache das imagens foram apagados do seu dispositivo.", true)]
        [InlineData("Cache dos arquivos baixados", "Arquivos apagados: O cache dos arquivos foram apagados do seu dispositivo.", false)]
        [InlineData("Apagar todo o cache", "Cache apagado: O cache do seu dispositivo foi apagado.", false)]
        public void ApagarCachePelaFolhaDeOpcoes(string opcao, string mensagem, bool arquivoFica)
        {
            var telefone = Aplicativo.Logado();
            // Write-storage permission is granted before the options are tapped.
            telefone.Permissao<Permissions.StorageWrite>(PermissionStatus.Granted);
            // The media folder is resolved under the external files directory, and a file is
            // placed there so each option's effect on downloaded files can be seen.
            var midia = Plugin.CurrentActivity.CrossCurrentActivity.Current.AppContext.GetExternalFilesDir(AppConfig.DiretorioMidia).Path;
            Directory.CreateDirectory(midia);
            File.WriteAllText(Path.Combine(midia, "boleto.pdf"), "%PDF");
            var configuracao = AbrirConfiguracoes(telefone);

            Tocar(telefone, configuracao, "Apagar cache");
            // The sheet lists Cancel first, then the three clearing choices.
            Assert.Equal(new[] { "Cancelar", "Cache das imagens", "Cache dos arquivos baixados", "Apagar todo o cache" }, telefone.Dialogo.Buttons);
            telefone.Responder(opcao);

            Assert.Equal(mensagem + " [Ok, entendi]", telefone.Dialogo.ToString());
            // Only clearing the image cache keeps the downloaded file; the file and full cache
            // options delete it.
            Assert.Equal(arquivoFica, File.Exists(Path.Combine(midia, "boleto.pdf")));
        }

        [Fact]
        public void SobreOAplicativoMostraNomeVersaoEAviso()
        {
            var telefone = Aplicativo.Logado();
            Tocar(telefone, AbrirConfiguracoes(telefone), "Sobre o aplicativo");

            Assert.Equal("page: Sobre o aplicativo [ConfiguracaoSobreView]", telefone.Tela);
            var sobre = telefone.ViewModel<ConfiguracaoSobreViewModel>();
            // Comparing one tuple checks name, version, the update flag and its notice at once.
            Assert.Equal(("Talvaren", "v3.91", true, "Uma nova versão do app está disponível. Baixe agora!"), (sobre.Nome, sobre.Versao, sobre.SnNovaVersao, sobre.DescricaoVersao));
        }

        [Fact]
        public void SairApagaOsDadosEVoltaAoLogin()
        {
            var telefone = Aplicativo.Logado();
            Tocar(telefone, AbrirConfiguracoes(telefone), "Sair");
            Assert.Equal("Sair do aplicativo: Clique em continuar para sair do aplicativo. Ao sair, todos as informações contidas no aplicativo serão apagadas. [Continuar] [Cancelar]", telefone.Dialogo.ToString());
            telefone.Responder("Continuar");

            // The login page comes back as a modal at the top of the stack.
            Assert.EndsWith("modal:  [LoginView]", telefone.Tela);
            Assert.False(telefone.ViewModel<LoginViewModel>().JaEstaLogado);
            // After signing out the configuration repository loads nothing.
            Assert.Null(App.Container.Resolve<IConfiguracaoRepository>().Carregar());
            Assert.Empty(RealmPlugin.Instance.GetRealm().All<PessoaModel>());
            // The sync before wiping told the server to stop the guardian's notifications.
            using (var http = new HttpClient())
                Assert.False((bool)JsonNode.Parse(http.GetStringAsync(Servidor.Url + "/tokens").Result).AsArray()
                    .Single(t => (string)t["ds_token"] == FirebaseInstanceId.DeviceToken && (int)t["cd_pessoa"] == 1001)["sn_notificacao"]);
        }

        [Fact]
        public void SairSemConexaoMostraOErroENadaApaga()
        {
            var telefone = Aplicativo.Logado();
            var configuracao = AbrirConfiguracoes(telefone);
            // The network goes off before signing out, so the sync that must precede the wipe
            // fails.
            telefone.Rede = NetworkAccess.None;
            Tocar(telefone, configuracao, "Sair");
            telefone.Responder("Continuar");

            Assert.Equal("Ops, algo está errado: Não foi possível sair do app. Verifique se você tem acesso à internet para realizar a operação [Ok, entendi]", telefone.Dialogo.ToString());
            // The stored profile is still the one selected before.
            Assert.Equal("Lucas Costa", App.Container.Resolve<IConfiguracaoRepository>().Carregar().ObjPerfilSelecionado.ObjPessoa.DsNome);
            // Every stored token still has notifications on, so nothing was changed locally
            // either.
            Assert.All(RealmPlugin.Instance.GetRealm().All<PessoaTokenModel>(), t => Assert.True(t.SnNotificacao));
        }
    }
}
