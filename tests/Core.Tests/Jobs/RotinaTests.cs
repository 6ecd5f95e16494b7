/*
 * Tests the routine list of a profile that is chosen first: the default period text, text search,
 * validation of the period filter, and the read mark on opened routines. Opening a routine marks
 * it read at once. The mark must then survive a sync, a restart over the same data folder, and a
 * fresh login on another phone, which only sees it through the server.
 */
using System;
using System.Globalization;
using System.Linq;
using Core.ViewModels;
using Phone;
using Xamarin.Forms;
using Xunit;
using static Core.Tests.Aplicativo;

namespace Core.Tests.Jobs
{
    public class RotinaTests
    {
        /// <summary>
        /// Dates are formatted with pt-BR short and long patterns so the expected strings match the
        /// texts the app builds.
        /// </summary>
        static readonly CultureInfo PtBr = new CultureInfo("pt-BR");


        /// <summary>The routines of the seed are Beatriz's: her profile is chosen in the menu first.</summary>
        static RotinaViewModel AbrirRotinasDaBeatriz(Telefone telefone)
        {
            telefone.TocarPerfil("Beatriz Costa");
            telefone.AbrirMenu("MENU-ROTINA");
            return telefone.ViewModel<RotinaViewModel>();
        }

        [Fact]
        public void RotinaAbertaFicaLidaSincronizaESobreviveAoReinicio()
        {
            var telefone = Aplicativo.Logado();
            var rotinas = AbrirRotinasDaBeatriz(telefone);

            var hoje = DateTime.Today;
            // The default window runs from one month back up to today; the task list in another
            // test extends a month ahead instead.
            Assert.Equal($"Filtro de {hoje.AddMonths(-1).ToString("d", PtBr)} à {hoje.ToString("d", PtBr)}", rotinas.DescricaoFiltroPeriodo);
            Assert.Equal(new[] { "Alimentação: comeu bem", "Atividade: pintura" }, rotinas.Rotinas.Select(r => r.MeDescricaoAtividadeOpcao));

            // The routine is passed as the command parameter; its detail title is the routine's
            // date in long pt-BR format, which is yesterday in this data.
            telefone.Tocar(rotinas.NavegarParaDetalhesCommand, rotinas.Rotinas[0]);
            var detalhe = telefone.ViewModel<RotinaDetalheViewModel>();
            Assert.Equal(hoje.AddDays(-1).ToString("D", PtBr), telefone.Titulo);
            Assert.Equal("Lanche completo e almoço com salada.", detalhe.Rotina.MeDescricaoDetalhe);
            // The read flag is set on opening, before any sync has run.
            Assert.True(detalhe.Rotina.SnLido);

            // The next sync sends the receipt; the server's answer then carries it back (dt_lido).
            telefone.AbrirMenu("MENU-LINHA-DO-TEMPO");
            telefone.Tocar(telefone.ViewModel<TimelineViewModel>().SincronizarDadosCommand);

            // A new phone over the same folder acts as a restart with stored data; no profile is
            // chosen again, so the list depends on what was stored before.
            var reiniciado = new Telefone(telefone.Pasta);
            reiniciado.Iniciar();
            reiniciado.AbrirMenu("MENU-ROTINA");
            var rotina = reiniciado.ViewModel<RotinaViewModel>().Rotinas[0];
            // The tuple compares every field at once; DtRotina is cut to its date so the time of
            // day is ignored.
            Assert.Equal((2401, 1003, "Lívia Nunes", "Lanche completo e almoço com salada.", hoje.AddDays(-1).Date, true),
                (rotina.CdRotina, rotina.CdPessoa, rotina.DsProfessor, rotina.MeDescricaoDetalhe, rotina.DtRotina.Date, rotina.SnLido));

            // Another phone gets the read state from the server.
            var outro = Aplicativo.Logado();
            Assert.True(AbrirRotinasDaBeatriz(outro).Rotinas.Single(r => r.CdRotina == 2401).SnLido);
        }

        [Fact]
        public void BuscaPorTextoEFiltroDePeriodo()
        {
            var telefone = Aplicativo.Logado();
            var rotinas = AbrirRotinasDaBeatriz(telefone);

            // Search ignores case and reaches beyond the shown title: "GUACHE" finds only the
            // painting routine, while "comeu" finds the meal one.
            telefone.NoPrincipal(() => rotinas.TextoBusca = "GUACHE");
            Assert.Equal(new[] { "Atividade: pintura" }, rotinas.Rotinas.Select(r => r.MeDescricaoAtividadeOpcao));
            telefone.NoPrincipal(() => rotinas.TextoBusca = "comeu");
            Assert.Equal(new[] { "Alimentação: comeu bem" }, rotinas.Rotinas.Select(r => r.MeDescricaoAtividadeOpcao));
            // A search of only whitespace lists both routines again, as if no text were typed.
            telefone.NoPrincipal(() => rotinas.TextoBusca = " ");
            Assert.Equal(2, rotinas.Rotinas.Count);

            telefone.Tocar(rotinas.AbrirTelaFiltroPeriodoCommand);
            var filtro = telefone.ViewModel<RotinaFiltroViewModel>();
            // A start one day after the end must be rejected with a dialog on top of the filter
            // page, which is the last line of Tela.
            telefone.NoPrincipal(() => filtro.DtInicio = filtro.DtFim.AddDays(1));
            telefone.Tocar(filtro.FiltrarCommand);
            Assert.Equal("dialog: Período inválido: A data inicial deve ser menor ou igual que a data final. [Ok, entendi]", telefone.Tela.Split(Environment.NewLine).Last());
            telefone.Responder("Ok, entendi");

            var hoje = DateTime.Today;
            // Fifty days back to two days back drops yesterday's meal routine and brings in an
            // older "Passeio", so the list follows the window, not just the default month.
            telefone.NoPrincipal(() => { filtro.DtInicio = hoje.AddDays(-50); filtro.DtFim = hoje.AddDays(-2); });
            telefone.Tocar(filtro.FiltrarCommand);

            // A valid filter returns to the list page.
            Assert.Equal("page: Rotina [RotinaView]", telefone.Tela);
            Assert.Equal($"Filtro de {hoje.AddDays(-50).ToString("d", PtBr)} à {hoje.AddDays(-2).ToString("d", PtBr)}", rotinas.DescricaoFiltroPeriodo);
            Assert.Equal(new[] { "Atividade: pintura", "Passeio" }, rotinas.Rotinas.Select(r => r.MeDescricaoAtividadeOpcao));
        }
    }
}
