using System.Linq;
using Core.Controls;
using Core.Models;
using Core.Plugins;
using Core.ViewModels;
using Xamarin.Essentials;
using Xunit;

namespace Core.Tests.Jobs
{
    public class AvaliacaoInstitucionalTests
    {
        [Fact]
        public void AvaliacaoNoPrazoCarregaOLinkNaPagina()
        {
            var telefone = Aplicativo.Logado();
            telefone.AbrirMenu("MENU-AVALIACAO-INSTITUCIONAL");
            var avaliacoes = telefone.ViewModel<AvaliacaoInstitucionalViewModel>();
            Assert.Equal(new[] { "Avaliação da disciplina de Matemática", "Avaliação da disciplina de Português" }, avaliacoes.Avaliacoes.Select(a => a.DsAvaliacao));

            telefone.Tocar(avaliacoes.SelecionaItemCommand, avaliacoes.Avaliacoes[0]);
            var detalhe = telefone.ViewModel<AvaliacaoInstitucionalDetalheViewModel>();
            // The detail page loads the link after it appears, so the test waits for IsBusy to
            // clear.
            Assert.True(telefone.AguardarAte(() => !detalhe.IsBusy));

            Assert.Equal("page: Avaliação da disciplina de Matemática [AvaliacaoInstitucionalDetalheView]", telefone.Tela);
            // Reads the URL the native WebView holds through the dynamic Control, which must be
            // the server page of evaluation 1801.
            Assert.Equal(Servidor.Url + "/pagina/avaliacao/1801", (string)telefone.Nativo<WebView>().Url);
            // Marking as read can come after the page shows, so it is waited for.
            Assert.True(telefone.AguardarAte(() => avaliacoes.Avaliacoes[0].SnLido));
        }

        [Fact]
        public void RespondidaForaDoPrazoOuSemHoraDoServidorAvisamEFecham()
        {
            var telefone = Aplicativo.Logado();
            telefone.AbrirMenu("MENU-AVALIACAO-INSTITUCIONAL");
            var avaliacoes = telefone.ViewModel<AvaliacaoInstitucionalViewModel>();

            // Taps the item, waits for the dialog, keeps its text, answers "Ok" and checks the
            // list is still on top.
            string Abrir(AvaliacaoInstitucionalModel avaliacao)
            {
                telefone.Tocar(avaliacoes.SelecionaItemCommand, avaliacao);
                Assert.True(telefone.AguardarAte(() => telefone.Dialogo != null));
                var dialogo = telefone.Dialogo.ToString();
                telefone.Responder("Ok");
                Assert.Equal("page: Avaliação institucional [AvaliacaoInstitucionalView]", telefone.Tela);
                return dialogo;
            }

            Assert.Equal("A avaliação já foi respondida: Não é possível responder a avaliação novamente. [Ok]",
                Abrir(avaliacoes.Avaliacoes.Single(a => a.CdAvaliacao == 1802)));

            // Its window closed since the list was loaded (the list shows only open ones).
            var encerrada = RealmPlugin.Instance.GetRealm().All<AvaliacaoInstitucionalModel>().Single(a => a.CdAvaliacao == 1803);
            Assert.Equal("Impossível responder a avaliação: A avaliação está fora do prazo para responder. [Ok]", Abrir(encerrada));

            // With no network the server time cannot be checked, so even the open evaluation 1801
            // is refused.
            telefone.Rede = NetworkAccess.None;
            Assert.Equal("Ops, algo está errado: Não foi possível validar o prazo para responder a avaliação. Aguarde alguns instantes e tente novamente. [Ok]",
                Abrir(avaliacoes.Avaliacoes.Single(a => a.CdAvaliacao == 1801)));
        }
    }
}
