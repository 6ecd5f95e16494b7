using System;
using System.Linq;
using Core.ViewModels;
using Phone;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests.Jobs
{
    public class AulaTests
    {
        /// <summary>Opens the lessons (or taps a term's tab) and waits while the term loads.</summary>
        static AulaTabViewModel Aulas(Telefone telefone, string aba = null)
        {
            // With a tab name the lessons are taken as already open, and only the tab is changed.
            if (aba == null) telefone.AbrirMenu("MENU-AULA");
            // Each term is a child page of a TabbedPage, so the page on top's parent holds all the
            // tabs.
            var abas = (TabbedPage)telefone.Pagina.Parent;
            if (aba != null) telefone.NoPrincipal(() => abas.CurrentPage = abas.Children.First(c => c.Title == aba));
            var aulas = telefone.ViewModel<AulaTabViewModel>();
            // AguardarAte returns false when the wait runs out, which fails the test here instead
            // of reading half-loaded data.
            Assert.True(telefone.AguardarAte(() => !aulas.IsBusy));
            return aulas;
        }

        /// <summary>
        /// Empty percentage or status leave their spaces, so "Matemática  " means both are blank.
        /// </summary>
        static string Disciplinas(AulaTabViewModel aulas)
            => string.Join(" | ", aulas.Disciplinas.Select(d => $"{d.DsDisciplina} {d.DsPercentualFrequenciaDisciplina} {d.DsSituacaoDisciplina}"));

        [Fact]
        public void AulasDaDisciplinaDaMaisNovaParaAMaisAntigaEAAulaAbertaFicaLida()
        {
            var telefone = Aplicativo.Logado();
            var aulas = Aulas(telefone);

            Assert.Equal(new[] { "1º Bim", "2º Bim", "Final" }, ((TabbedPage)telefone.Pagina.Parent).Children.Select(c => c.Title));
            // The screen opens on the second term's tab, not the first.
            Assert.Equal("page: 2º Bim [AulaAndroidView]", telefone.Tela);
            Assert.Equal("Matemática   | Português  ", Disciplinas(aulas));
            Assert.Equal(1, aulas.Disciplinas[1].NrNaoLido);

            telefone.Tocar(aulas.ItemSelecionadoCommand, aulas.Disciplinas[0]);
            var lista = telefone.ViewModel<AulaListaViewModel>();
            Assert.Equal("2º Bimestre: Adição de frações, Comparação de frações, Frações equivalentes",
                string.Join(" | ", lista.Aulas.Select(g => g.Titulo + ": " + string.Join(", ", g.Select(a => a.DsConteudo)))));
            // Back to the subjects, on the main thread as a navigation must be.
            telefone.NoPrincipal(() => telefone.Pagina.Navigation.PopAsync());

            telefone.Tocar(aulas.ItemSelecionadoCommand, aulas.Disciplinas[1]);
            lista = telefone.ViewModel<AulaListaViewModel>();
            telefone.Tocar(lista.SelecionaItemCommand, lista.Aulas[0][0]);
            Assert.Equal("page: Interpretação de texto [AulaDetalheView]", telefone.Tela);
            var aula = telefone.ViewModel<AulaDetalheViewModel>().Aula;
            Assert.Equal("Presente Jorge Alves", $"{aula.DsFrequencia} {aula.DsProfessor}");

            telefone.NoPrincipal(() => telefone.Pagina.Navigation.PopAsync());
            telefone.NoPrincipal(() => telefone.Pagina.Navigation.PopAsync());
            // Two pops return to the subjects; having opened the lesson drops Português from 1
            // unread to 0.
            Assert.Equal(0, aulas.Disciplinas[1].NrNaoLido);
        }

        [Fact]
        public void FrequenciaESituacaoSoAparecemNoResultadoFinalLiberado()
        {
            var telefone = Aplicativo.Logado();

            // This year's final result is released in 30 days.
            Aulas(telefone);
            // The final result is not yet released, so attendance and status stay blank.
            Assert.Equal("Matemática  ", Disciplinas(Aulas(telefone, "Final")));

            // Last year's enrolment, released long ago.
            telefone.EscolherMatricula(302);
            // Enrolment 302, released, shows attendance and status.
            Assert.Equal("Matemática 95% Aprovado", Disciplinas(Aulas(telefone)));
        }
    }
}
