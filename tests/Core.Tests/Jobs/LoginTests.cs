using Core.ViewModels;
using Xunit;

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
            Assert.Equal(10, timeline.Itens.Count);
        }
    }
}
