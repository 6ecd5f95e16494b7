/*
 * Drives the app through the test phone from the timeline to the welcome page and checks what that
 * page gets. The first test uses the signed-in helper, loads more timeline items and opens the
 * "Bem-vindo!" item, expecting the welcome text and an image address on the test server. The
 * second signs in by hand with another account and institution whose server lacks the welcome
 * text, and expects an error dialog with no text set.
 */
using System.Linq;
using Core.ViewModels;
using Xunit;

namespace Core.Tests.Jobs
{
    public class BoasVindasTests
    {
        [Fact]
        public void MostraOTextoEAImagemDeBoasVindasDaEscola()
        {
            var telefone = Aplicativo.Logado();
            var timeline = telefone.ViewModel<TimelineViewModel>();
            // The second test never taps this command and still finds the welcome item, so the
            // item does not depend on loading more.
            telefone.Tocar(timeline.CarregarMaisCommand);

            telefone.Tocar(timeline.SelecionaItemCommand, timeline.Itens.First(i => i.DsTitulo == "Bem-vindo!"));

            Assert.Equal("page: Boas-vindas [BoasVindasView]", telefone.Tela);
            var boasVindas = telefone.ViewModel<BoasVindasViewModel>();
            Assert.Equal("Bem-vindo ao aplicativo do Colégio Talvaren! Aqui você acompanha notas, aulas, recados e mensalidades.", boasVindas.TextoBoasVindas);
            Assert.Equal(Servidor.Url + "/imagem/boas-vindas", boasVindas.LinkImagemBoasVindas);
        }

        [Fact]
        public void EscolaSemOTextoDeBoasVindasMostraAMensagem()
        {
            var telefone = Aplicativo.Iniciar();
            telefone.LoginManual("clara", "clara2024", "502");
            // After a manual login the push-notification prompt comes first and has to be answered
            // before the timeline view model exists.
            telefone.Tocar(telefone.ViewModel<SolicitarPushNotificationViewModel>().AtivarNotificacaoCommand);
            var timeline = telefone.ViewModel<TimelineViewModel>();

            telefone.Tocar(timeline.SelecionaItemCommand, timeline.Itens.First(i => i.DsTitulo == "Bem-vindo!"));

            // The null-conditional yields null when no dialog is open, so a missing dialog fails
            // as an inequality.
            Assert.Equal("Ops, algo está errado: Não foi possível carregar a informação do texto \"ParamTextoBoasVindas\". [Ok, entendi]", telefone.Dialogo?.ToString());
            Assert.Null(telefone.ViewModel<BoasVindasViewModel>().TextoBoasVindas);
        }
    }
}
