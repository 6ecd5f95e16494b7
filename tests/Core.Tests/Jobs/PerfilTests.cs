/*
 * Covers switching and managing profiles through the side menu helpers of the Aplicativo fixture.
 * Switching to the second student moves the app to the timeline. It also changes the menu header,
 * the available keys, the status-bar theme and whose items the timeline shows. A profile from
 * another school is added through a manual login started from Gerenciar perfis. Deleting asks for
 * confirmation, and the profile in use is refused.
 */
using System.Linq;
using Core.ViewModels;
using Xunit;
using static Core.Tests.Aplicativo;

namespace Core.Tests.Jobs
{
    public class PerfilTests
    {
        [Fact]
        public void TrocarPerfilMudaCabecalhoMenuTemaELinhaDoTempo()
        {
            var telefone = Aplicativo.Logado();
            Assert.All(telefone.ViewModel<TimelineViewModel>().Itens, i => Assert.Equal(1002, i.CdPessoa));

            telefone.TocarPerfil("Beatriz Costa");

            Assert.Equal("page: Linha do tempo [TimelineView]", telefone.Tela);
            Assert.Equal(("Beatriz Costa", "Meus cursos"), (MenuLateral.NomeAluno, MenuLateral.TituloMenu));
            var chaves = MenuLateral.Menus.SelectMany(g => g).Select(m => m.DsChave).ToList();
            Assert.Contains("MENU-ROTINA", chaves);
            Assert.DoesNotContain("MENU-MENSALIDADE", chaves); // Beatriz has no financial access
            Assert.Equal("#FF2196F3", telefone.Atividade.Window.StatusBarColor.ToString()); // BLUE, the school's theme
            var itens = telefone.ViewModel<TimelineViewModel>().Itens;
            Assert.Contains(itens, i => i.CdPessoa == 1003);
            // After the switch the timeline may also hold items with no person, but none belonging
            // to person 1002.
            Assert.All(itens, i => Assert.True(i.CdPessoa == 1003 || i.CdPessoa == null));
        }

        [Fact]
        public void AdicionarPerfilDeOutraEscolaTrocarEApagarPerfis()
        {
            var telefone = Aplicativo.Logado();
            telefone.TocarPerfil("Gerenciar perfis");
            Assert.Equal("page: Gerenciar perfis [GerenciarPerfilView]", telefone.Tela);

            telefone.Tocar(telefone.ViewModel<GerenciarPerfilViewModel>().AdicionaPerfilCommand);
            // The login screen is expected to know an account is already signed in when it is
            // opened to add a profile.
            Assert.True(telefone.ViewModel<LoginViewModel>().JaEstaLogado);
            // User, password and school code of the new profile. After login the app returns to
            // the management page with that profile selected.
            telefone.LoginManual("clara", "clara2024", "502");

            Assert.Equal("page: Gerenciar perfis [GerenciarPerfilView]", telefone.Tela);
            Assert.Equal(("Clara Souza", "Escola Vale Verde"), (MenuLateral.NomeAluno, MenuLateral.NomeInstituicao));
            Assert.Equal("#FF4CAF50", telefone.Atividade.Window.StatusBarColor.ToString()); // GREEN
            Assert.Contains(telefone.ViewModel<GerenciarPerfilViewModel>().Perfis, p => p.DsNome == "Clara Souza");

            telefone.TocarPerfil("Lucas Costa");
            Assert.Equal(("Lucas Costa", "#FF2196F3"), (MenuLateral.NomeAluno, telefone.Atividade.Window.StatusBarColor.ToString()));
            // Switching back also updates the app-wide CorPrincipal resource, not only the status
            // bar.
            Assert.Equal(Xamarin.Forms.Color.FromHex("2196F3"), Xamarin.Forms.Application.Current.Resources["CorPrincipal"]);

            telefone.TocarPerfil("Gerenciar perfis");
            var gerenciar = telefone.ViewModel<GerenciarPerfilViewModel>();
            // Sorted by name because only membership is checked here, not the list's order.
            Assert.Equal(new[] { "Beatriz Costa", "Clara Souza", "Lucas Costa" }, gerenciar.Perfis.Select(p => p.DsNome).OrderBy(n => n));

            telefone.Tocar(gerenciar.ApagaPerfilCommand, gerenciar.Perfis.Single(p => p.DsNome == "Clara Souza"));
            Assert.Equal("Perfil \"Clara Souza\" selecionado: Para apagar este perfil, clique em continuar. [Continuar] [Voltar]", telefone.Dialogo.ToString());
            telefone.Responder("Continuar");
            Assert.DoesNotContain(gerenciar.Perfis, p => p.DsNome == "Clara Souza");

            telefone.Tocar(gerenciar.ApagaPerfilCommand, gerenciar.Perfis.Single(p => p.DsNome == "Lucas Costa"));
            // Deleting the selected profile is refused with a dialog; the count of two afterwards
            // shows nothing was removed.
            Assert.Equal("Este perfil não pode ser excluído: O perfil \"Lucas Costa\" escolhido está atualmente selecionado no app. Escolha outro perfil para apagar. [Ok, entendi!]", telefone.Dialogo.ToString());
            telefone.Responder("Ok, entendi!");
            Assert.Equal(2, gerenciar.Perfis.Count);
            telefone.AbrirPerfis();
            // The profiles view has a single group: the remaining profiles, the selected one
            // first, followed by the management entry.
            Assert.Equal(new[] { "Lucas Costa", "Beatriz Costa", "Gerenciar perfis" }, MenuLateral.Menus.Single().Select(m => m.DsMenu.Split('\n')[0]));
        }
    }
}
