/*
 * With no saved configuration, startup shows the timeline with the login modal above it.
 */
using Xunit;

namespace Core.Tests.Jobs
{
    public class InicioTests
    {
        [Fact]
        public void SemConfiguracaoAbreALinhaDoTempoComOLoginPorCima()
        {
            var telefone = Aplicativo.Iniciar();

            Assert.Contains("page: Linha do tempo [TimelineView]", telefone.Tela);
            Assert.Contains("modal:  [LoginView]", telefone.Tela);
        }
    }
}
