/*
 * Exercises the fee screens of the signed-in profile. The list is split into pending and settled
 * titles. The detail loads the typeable line and the instructions on demand, copies the digits,
 * downloads and opens the slip PDF, and opens the Pix page. The helpers open the list through the
 * side menu, open a detail by fee code, and read a dialog's message before dismissing it. The
 * failure test walks through network states in order on one detail view model, so each step starts
 * from the state the previous one left.
 */
using System;
using System.IO;
using System.Linq;
using Autofac;
using Core.DTOs;
using Core.Interfaces;
using Core.ViewModels;
using Phone;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests.Jobs
{
    public class MensalidadeTests
    {
        const string SemConexao = "Parece que você não está conectado à internet. Verifique sua conexão e tente novamente.";
        const string SemAplicativo = "Não foi encontrado um aplicativo para abrir o arquivo.";

        // From the side menu "Boletos" (marina's profile Lucas, 1302 due 5 days ago, 1303 in 25 days).
        static MensalidadeViewModel AbrirLista(Telefone telefone)
        {
            telefone.AbrirMenu("MENU-MENSALIDADE");
            return telefone.ViewModel<MensalidadeViewModel>();
        }

        static MensalidadeDetalheViewModel AbrirDetalhe(Telefone telefone, int cdMensalidade)
        {
            var lista = AbrirLista(telefone);
            // Flattens both groups so a fee is found whether it is pending or settled; Single
            // throws if the code is absent or repeated.
            telefone.Tocar(lista.SelecionaItemCommand, lista.Mensalidades.SelectMany(g => g).Single(m => m.CdMensalidade == cdMensalidade));
            return telefone.ViewModel<MensalidadeDetalheViewModel>();
        }

        static string Situacoes(GrupoMensalidadeDTO grupo) => string.Join(", ", grupo.Select(m => $"{m.CdMensalidade} {m.DsSituacaoMensalidade}"));

        static string Mensagem(Telefone telefone)
        {
            // The dialog is captured before answering, because answering closes it and the phone's
            // Dialogo no longer holds it.
            var dialogo = telefone.Dialogo;
            telefone.Responder("Ok, entendi");
            return dialogo.Message;
        }

        [Fact]
        public void ListaSeparaPendentesDeBaixadosEVencimentoPelaDataDaSincronizacao()
        {
            var telefone = Aplicativo.Logado();

            var lista = AbrirLista(telefone);

            Assert.Equal("page: Boletos [MensalidadeView]", telefone.Tela);
            Assert.Equal(new[] { "Títulos Pendentes", "Títulos Baixados" }, lista.Mensalidades.Select(g => g.Situacao));
            Assert.Equal("1302 Vencido, 1303 A vencer, 1304 Mensalidade Reservada", Situacoes(lista.Mensalidades[0]));
            Assert.Equal("1301 Pagamento Recebido", Situacoes(lista.Mensalidades[1]));

            // Seen from a sync 10 days ago, the fee due 5 days ago was not yet due.
            telefone.NoPrincipal(() => App.Container.Resolve<IConfiguracaoRepository>().SalvarDataSincronizacao(DateTimeOffset.Now.AddDays(-10)));
            // The same item is reopened after the saved sync date moves back ten days, so the
            // detail judges the due date against that date rather than today.
            telefone.Tocar(lista.SelecionaItemCommand, lista.Mensalidades[0][0]);
            Assert.Equal("A vencer", telefone.ViewModel<MensalidadeDetalheViewModel>().Mensalidade.DsSituacaoMensalidade);
        }

        [Fact]
        public void DetalheCarregaCopiaBaixaEAbreOBoletoEOPix()
        {
            var telefone = Aplicativo.Logado();
            var detalhe = AbrirDetalhe(telefone, 1303);
            // The typeable line does not come with the list data; it stays null until its load
            // command runs.
            Assert.Null(detalhe.Mensalidade.DsCodigoBarra);

            telefone.Tocar(detalhe.CarregarLinhaDigitavelCommand);
            // Checks the shape of the typeable line: digit blocks separated by dots and spaces,
            // ending in a 14-digit block.
            Assert.Matches(@"^\d{5}\.\d{5} \d{5}\.\d{6} \d{5}\.\d{6} \d \d{14}$", detalhe.Mensalidade.DsCodigoBarra);

            telefone.Tocar(detalhe.CopiarCommand);
            // Only the digits reach the clipboard, with the dots and spaces stripped.
            Assert.Equal(new string(detalhe.Mensalidade.DsCodigoBarra.Where(char.IsDigit).ToArray()), telefone.Copiado);
            Assert.Equal("Linha digitável copiada", telefone.Dialogo.Title);
            telefone.Responder("Ok, entendi");

            telefone.Tocar(detalhe.CarregarInstrucoesCommand);
            Assert.StartsWith("Parcela 4 de R$ 1.250,00", detalhe.Mensalidade.DsInstrucao);

            // Registers a PDF viewer on the simulated device, so the downloaded slip has an app to
            // open it.
            Android.Content.PM.PackageManager.Openable.Add("application/pdf");
            Assert.Equal("Baixar boleto", detalhe.DsTextoBotaoBaixarVisualizar);
            // No storage permission: only the request screen opens (granted there).
            telefone.Tocar(detalhe.BaixarVisualizarCommand);
            Assert.Contains("modal:  [SolicitarStorageView]", telefone.Tela);
            Assert.Empty(telefone.IntentsIniciados);
            // The request screen takes the choice as a string; "True" grants the permission, so
            // the next tap downloads.
            telefone.Tocar(telefone.ViewModel<SolicitarStorageViewModel>().SalvarCommand, "True");
            telefone.Tocar(detalhe.BaixarVisualizarCommand);
            Assert.Equal("Visualizar boleto", detalhe.DsTextoBotaoBaixarVisualizar);
            // The single intent's URI is mapped back through the file provider to the saved file,
            // which is named by the fee code.
            var aberto = AndroidX.Core.Content.FileProvider.GetFile(telefone.IntentsIniciados.Single().Data).Path;
            Assert.EndsWith(Path.Combine("Midia", "Mensalidade", "1303.pdf"), aberto);
            Assert.StartsWith("%PDF", File.ReadAllText(aberto));

            telefone.Tocar(detalhe.AbrirLinkPixComamnd);
            Assert.EndsWith("/pagina/pix/1303", telefone.LinksAbertos.Single().AbsolutePath);
        }

        [Fact]
        public void CadaFalhaMostraSuaMensagem()
        {
            var telefone = Aplicativo.Logado();
            var detalhe = AbrirDetalhe(telefone, 1302);

            // Storage is granted up front so the download step reaches the network instead of the
            // permission screen.
            telefone.Permissao<Permissions.StorageWrite>(PermissionStatus.Granted);
            // With no network, all three loads fail with the same offline message and leave the
            // fee fields and the button label unchanged.
            telefone.Rede = NetworkAccess.None;
            telefone.Tocar(detalhe.CarregarLinhaDigitavelCommand);
            Assert.Equal(SemConexao, Mensagem(telefone));
            telefone.Tocar(detalhe.CarregarInstrucoesCommand);
            Assert.Equal(SemConexao, Mensagem(telefone));
            telefone.Tocar(detalhe.BaixarVisualizarCommand);
            Assert.Equal(SemConexao, Mensagem(telefone));
            Assert.Null(detalhe.Mensalidade.DsCodigoBarra);
            Assert.Null(detalhe.Mensalidade.DsInstrucao);
            Assert.Equal("Baixar boleto", detalhe.DsTextoBotaoBaixarVisualizar);

            // On a network that does not reach the server.
            telefone.Rede = NetworkAccess.Local;
            telefone.Tocar(detalhe.CarregarLinhaDigitavelCommand);
            Assert.Equal("Sua conexão falhou. Aguarde alguns instantes e tente novamente.", Mensagem(telefone));
            telefone.Tocar(detalhe.CarregarInstrucoesCommand);
            Assert.Equal("Sua conexão falhou. Aguarde alguns instantes e tente novamente.", Mensagem(telefone));
            telefone.Tocar(detalhe.BaixarVisualizarCommand);
            // On an unreachable server the download has its own message, unlike the two text
            // loads.
            Assert.Equal("Não foi possível realizar o download do boleto. Aguarde alguns instantes e tente novamente.", Mensagem(telefone));

            // Downloaded, but no app on the phone opens PDFs.
            telefone.Rede = NetworkAccess.Internet;
            telefone.Tocar(detalhe.BaixarVisualizarCommand);
            // The download itself succeeds, since the label flips to viewing, but this test
            // registered no PDF viewer, so opening fails.
            Assert.Equal(SemAplicativo, Mensagem(telefone));
            Assert.Equal("Visualizar boleto", detalhe.DsTextoBotaoBaixarVisualizar);

            // No browser for the Pix link.
            DeviceState.Apps.Clear();
            telefone.Tocar(detalhe.AbrirLinkPixComamnd);
            Assert.StartsWith("Não foi possível abrir o navegador para visualizar o link de pagamento com o Pix.", Mensagem(telefone));
            Assert.Empty(telefone.LinksAbertos);
        }
    }
}
