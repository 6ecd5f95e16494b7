/*
 * Opens the enrollment list from the side menu's first item and checks one group per year, newest
 * first. An earlier enrollment becomes the default only after its dialog is confirmed. Backing out
 * leaves the modal open. Confirming returns to the timeline and rewrites the first menu item.
 */
using System.Linq;
using Core.ViewModels;
using Xunit;

namespace Core.Tests.Jobs
{
    public class MatriculaTests
    {
        [Fact]
        public void MeusCursosAgrupaPorAnoETornaOEscolhidoPadraoDepoisDaConfirmacao()
        {
            var telefone = Aplicativo.Logado();
            var menu = Aplicativo.MenuLateral;
            telefone.Tocar(menu.ItemSelecionadoCommand, menu.Menus[0][0]);
            var matriculas = telefone.ViewModel<MatriculaViewModel>();
            var ano = System.DateTime.Today.Year;
            // Expected labels are built from today's year, so the seed's current class reads as
            // this year and the earlier one as last year.
            Assert.Equal(new[] { $"{ano}: 7º Ano A", $"{ano - 1}: 6º Ano A" }, matriculas.Matriculas.Select(g => $"{g.AnoSemestre}: {g.Single().DsTurma}"));
            var anterior = matriculas.Matriculas[1].Single();

            telefone.Tocar(matriculas.SelecionaItemCommand, anterior);
            Assert.Equal("Curso Ensino Fundamental II selecionado: Para tornar esse curso padrão, clique em continuar. [Continuar] [Voltar]", telefone.Dialogo.ToString());
            telefone.Responder("Voltar");
            Assert.EndsWith("modal: Meus cursos [MatriculaView]", telefone.Tela);

            telefone.Tocar(matriculas.SelecionaItemCommand, anterior);
            telefone.ConfirmarMatricula();

            Assert.Equal("page: Linha do tempo [TimelineView]", telefone.Tela);
            // The first menu item shows the class and the year on two lines, split by a newline.
            Assert.Equal($"6º Ano A\n{ano - 1}", menu.Menus[0][0].DsMenu);
        }
    }
}
