/*
 * Opens the news list of the signed-in profile, checks its order and that every item belongs to
 * person 1002, then opens the newest item. Opening the detail marks the item read locally. A
 * manual sync from the timeline then sends the receipt. The test confirms it by posting to the
 * server's sync endpoint directly, then reopening the list to see the item still read.
 */
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using Core.Controls;
using Core.ViewModels;
using Xunit;

namespace Core.Tests.Jobs
{
    public class NoticiaTests
    {
        [Fact]
        public void NoticiasDoAlunoMaisRecentesPrimeiroEADetalheLidaVaiAoServidor()
        {
            var telefone = Aplicativo.Logado();
            telefone.AbrirMenu("MENU-NOTICIA");
            var noticias = telefone.ViewModel<NoticiaViewModel>();
            Assert.Equal(new[] { "Olimpíada de Matemática", "Campeonato de xadrez", "Feira de Ciências" }, noticias.Noticias.Select(n => n.DsTitulo));
            Assert.All(noticias.Noticias, n => Assert.Equal(1002, n.ObjPessoa.CdPessoa));

            telefone.Tocar(noticias.SelecionaItemCommand, noticias.Noticias[0]);
            Assert.Equal("page: Olimpíada de Matemática [NoticiaDetalheView]", telefone.Tela);
            var texto = telefone.Nativo<HyperLinkLabel>();
            Assert.Equal("Lucas foi classificado para a segunda fase da Olimpíada de Matemática. Parabéns!", (string)texto.Text);
            // The native label must linkify every kind of link found in the text.
            Assert.Equal(Android.Text.Util.MatchOptions.All, (Android.Text.Util.MatchOptions)texto.AutoLinkMask);
            Assert.True(telefone.ViewModel<NoticiaDetalheViewModel>().Noticia.SnLido);

            // The next sync sends the read receipt: the server has it, and its answer keeps the news read.
            telefone.AbrirMenu("MENU-LINHA-DO-TEMPO");
            telefone.Tocar(telefone.ViewModel<TimelineViewModel>().SincronizarDadosCommand);
            using (var http = new HttpClient())
            {
                // A direct request to the same sync endpoint the app uses; any news entry with a
                // dt_lido value counts as read on the server.
                var resposta = http.PostAsync(Servidor.Url + "/mobile/v3.0/sincronizacao?ds_filtro=1001|1002", new StringContent("{}")).Result;
                var lidas = JsonNode.Parse(resposta.Content.ReadAsStringAsync().Result)["resultado"]["noticias"].AsArray()
                    .Where(n => n["dt_lido"] != null).Select(n => (int)n["cd_noticia"]);
                Assert.Contains(1703, lidas);
            }
            telefone.AbrirMenu("MENU-NOTICIA");
            Assert.True(telefone.ViewModel<NoticiaViewModel>().Noticias[0].SnLido);
        }
    }
}
