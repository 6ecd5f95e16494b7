/*
 * Checks the canteen screen: the balance, the caption of the statement period, and the purchases
 * listed. By default the period is the current month, so the expected rows are computed from each
 * seed row's days-ago offset and hold on any day; the second test rejects a start after the end in
 * the filter modal and then applies a wider period.
 */
using System;
using System.Globalization;
using System.Linq;
using Core.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests.Jobs
{
    public class CantinaTests
    {
        /// <summary>
        /// The "d" format under pt-BR gives day/month/year, the way the caption prints its dates.
        /// </summary>
        static readonly CultureInfo PtBr = new CultureInfo("pt-BR");

        static CantinaViewModel AbrirCantina(Phone.Telefone telefone)
        {
            telefone.AbrirMenu("MENU-CANTINA");
            return telefone.ViewModel<CantinaViewModel>();
        }

        [Fact]
        public void MostraOSaldoEOExtratoDoMesAtual()
        {
            var telefone = Aplicativo.Logado();

            var cantina = AbrirCantina(telefone);

            var hoje = DateTime.Today;
            var inicio = new DateTime(hoje.Year, hoje.Month, 1);
            Assert.Equal("page: Cantina [CantinaView]", telefone.Tela);
            Assert.Equal("R$ 42,50", cantina.DsSaldo);
            // The month's last day is the first of the next month minus one day; for a 30-day
            // month, day 1 plus one month minus one day gives day 30.
            Assert.Equal($"Extrato de {inicio.ToString("d", PtBr)} à {inicio.AddMonths(1).AddDays(-1).ToString("d", PtBr)}", cantina.DsFiltro);
            // Lucas's rows of the seed, days ago: only those of this month show.
            var doMes = new[] { (1, "Suco natural"), (1, "Pão de queijo"), (15, "Recarga de saldo"), (45, "Salada de frutas") }
                .Where(c => hoje.AddDays(-c.Item1) >= inicio).Select(c => c.Item2);
            Assert.Equal(doMes, cantina.Consumos.Select(c => c.DsProduto));
        }

        [Fact]
        public void OFiltroRecusaInicioDepoisDoFimEAplicaOutroPeriodo()
        {
            var telefone = Aplicativo.Logado();
            var cantina = AbrirCantina(telefone);
            telefone.Tocar(cantina.AbrirTelaFiltroCommand);
            var filtro = telefone.ViewModel<CantinaFiltroViewModel>();

            // A start one day after the end must fail validation on filtering.
            telefone.NoPrincipal(() => filtro.DtInicio = filtro.DtFim.AddDays(1));
            telefone.Tocar(filtro.FiltrarCommand);

            // Tela lists the stack a line per entry, so the dialog is read from the last line.
            Assert.Equal("dialog: Período inválido: A data inicial deve ser menor ou igual que a data final. [Ok, entendi]", telefone.Tela.Split(Environment.NewLine).Last());
            telefone.Responder("Ok, entendi");
            // Dismissing the dialog leaves the filter modal open for another try.
            Assert.Contains("modal: Filtro [CantinaFiltroView]", telefone.Tela);

            var hoje = DateTime.Today;
            // Fifty days back reaches the oldest seed row at 45 days, so all four rows show; the
            // balance does not change with the period.
            telefone.NoPrincipal(() => { filtro.DtInicio = hoje.AddDays(-50); filtro.DtFim = hoje; });
            telefone.Tocar(filtro.FiltrarCommand);

            Assert.Equal("page: Cantina [CantinaView]", telefone.Tela);
            Assert.Equal($"Extrato de {hoje.AddDays(-50).ToString("d", PtBr)} à {hoje.ToString("d", PtBr)}", cantina.DsFiltro);
            Assert.Equal(new[] { "Suco natural", "Pão de queijo", "Recarga de saldo", "Salada de frutas" }, cantina.Consumos.Select(c => c.DsProduto));
            Assert.Equal("R$ 42,50", cantina.DsSaldo);
        }
    }
}
