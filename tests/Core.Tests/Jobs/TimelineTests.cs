/*
 * Tests the timeline. It checks paging ten items at a time, newest first, to the end of the list,
 * and that only the person's own or shared items are shown. Items stored for a menu the class
 * lacks must not appear. Opening one item per notification rule must mark it read and open the
 * screen mapped in TelaDaRegra, and the read receipts are queued until a sync sends them. A sync
 * that fails must leave the stored list in place.
 */
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Core.ViewModels;
using Phone;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests.Jobs
{
    public class TimelineTests
    {
        [Fact]
        public void ListaOsItensDaPessoaDezPorVezMaisRecentesPrimeiro()
        {
            var telefone = Aplicativo.Logado();

            var timeline = telefone.ViewModel<TimelineViewModel>();
            // Right after login exactly ten items are shown, with the button to load more.
            Assert.Equal(10, timeline.Itens.Count);
            Assert.True(timeline.SnMostrarBotaoCarregarMais);
            Assert.Equal(Servidor.Url + "/foto-cliente/501", timeline.LogoInstituicao);
            // The version text is read only when its flag is set; a text without the flag turns
            // into null and fails.
            Assert.Equal("Uma nova versão do app está disponível. Baixe agora!", timeline.SnTextoVersaoApp ? timeline.DsTextoVersaoApp : null);
            // The first sync sent the receipts of the items that arrived at login.
            Assert.Empty(App.Container.Resolve<IControleConteudoRepository>().CarregarDadosEnvio());

            telefone.Tocar(timeline.CarregarMaisCommand);

            // One more page brings between 11 and 19 items, so the second page was partial, and
            // the end-of-timeline flag must be set.
            Assert.InRange(timeline.Itens.Count, 11, 19);
            Assert.True(timeline.SnFimTimeline);
            // Comparing the list with its own descending sort by DtExibicao proves the order
            // without fixing the dates.
            Assert.Equal(timeline.Itens.OrderByDescending(i => i.DtExibicao), timeline.Itens);
            // Each item has no person, or person 1002.
            Assert.All(timeline.Itens, i => Assert.Contains(i.CdPessoa, new int?[] { null, 1002 }));
            // Lucas's item of a menu his class does not have is stored, not listed.
            Assert.NotNull(RealmPlugin.Instance.GetRealm().Find<LinhaTempoModel>(1926));
            // The item exists in the Realm store but is left out of the list.
            Assert.DoesNotContain(timeline.Itens, i => i.CdLinhaTempo == 1926);
        }

        /// <summary>
        /// Maps each notification rule from 1 to 17 to the view type its item must open.
        /// </summary>
        static readonly Dictionary<int, string> TelaDaRegra = new Dictionary<int, string>
        {
            [1] = "MensalidadeDetalheView", [2] = "MensalidadeDetalheView", [3] = "MensalidadeDetalheView", [4] = "AulaDetalheView",
            [5] = "AulaDetalheView", [6] = "BoletimDetalheView", [7] = "MaterialApoioDetalheView", [8] = "BoletimListaView",
            [9] = "BoletimListaView", [10] = "NoticiaDetalheView", [11] = "RecadoDetalheView", [12] = "MatriculaView",
            [13] = "BoasVindasView", [14] = "AvaliacaoInstitucionalDetalheView", [15] = "RotinaDetalheView", [16] = "TarefaDetalheView",
            [17] = "MenuCustomizadoView"
        };

        [Fact]
        public void AbrirUmItemMarcaLidoEAbreATelaDaSuaRegra()
        {
            var telefone = Aplicativo.Logado();
            var timeline = telefone.ViewModel<TimelineViewModel>();
            telefone.Tocar(timeline.CarregarMaisCommand);
            // The first pass opens one item for each rule found in the current profile's timeline.
            var abertas = AbrirUmItemPorRegra(telefone, timeline);

            // Beatriz's routine, after choosing her profile and opening the app again.
            telefone.TocarPerfil("Beatriz");
            // The restart reloads the timeline for the newly chosen profile; rules already opened
            // are passed in and skipped.
            telefone = new Telefone(telefone.Pasta);
            telefone.Iniciar();
            timeline = telefone.ViewModel<TimelineViewModel>();
            abertas.AddRange(AbrirUmItemPorRegra(telefone, timeline, abertas.Select(a => a.Regra).ToList()));

            // Together both passes must cover every rule 1 to 17 exactly once; a duplicate or
            // missing rule changes the sorted sequence.
            Assert.Equal(TelaDaRegra.Keys.OrderBy(r => r), abertas.Select(a => a.Regra).OrderBy(r => r));
            // A detail still busy gets " (carregando)" appended to its screen text, and so fails
            // this match.
            Assert.All(abertas, a => Assert.Equal($"{a.Titulo} [{TelaDaRegra[a.Regra]}]", a.Tela));

            // The read receipt waits for the next sync; pulling to refresh sends it and the server's echo keeps it read.
            var controle = App.Container.Resolve<IControleConteudoRepository>();
            // Before the sync, the receipt for item 1930 (rule 12) is queued with a read date.
            Assert.Contains(controle.CarregarDadosEnvio(), c => c.CdChave == 12 && c.CdConteudo == 1930 && c.DtLido != null);
            telefone.Tocar(timeline.SincronizarDadosCommand);
            Assert.Empty(controle.CarregarDadosEnvio());
            // The receipt leaves the queue, and the server's answer keeps the item read instead of
            // resetting it.
            Assert.True(timeline.Itens.Single(i => i.CdLinhaTempo == 1930).SnLido);
        }

        static List<(int Regra, string Titulo, string Tela)> AbrirUmItemPorRegra(Telefone telefone, TimelineViewModel timeline, List<int> feitas = null)
        {
            var abertas = new List<(int, string, string)>();
            // Skips rules in feitas and keeps the first item of each rule in list order; ToList
            // fixes the set before any navigation changes the list.
            foreach (var item in timeline.Itens.Where(i => !(feitas ?? new List<int>()).Contains(i.CdRegraNotificacao))
                                               .GroupBy(i => i.CdRegraNotificacao).Select(g => g.First()).ToList())
            {
                telefone.Tocar(timeline.SelecionaItemCommand, item);
                // The detail model is taken from the pushed page; the wait's result is not
                // asserted, so a slow page is recorded with the busy suffix instead of failing
                // here.
                var detalhe = (BaseViewModel)telefone.Pagina.BindingContext;
                telefone.AguardarAte(() => !detalhe.IsBusy);
                var tela = telefone.Pagina;
                Assert.Null(telefone.Dialogo);
                Assert.True(item.SnLido);
                // Rule 17 is checked against the item's DsTitulo; every other rule is checked
                // against DsTituloTelaDetalhe.
                abertas.Add((item.CdRegraNotificacao, item.CdRegraNotificacao == 17 ? item.DsTitulo : item.DsTituloTelaDetalhe,
                             $"{tela.Title} [{tela.GetType().Name}]" + (detalhe.IsBusy ? " (carregando)" : "")));
                // Modal details are popped from the main page and the rest from the flyout's
                // Detail stack, so the next tap starts from the timeline again.
                telefone.NoPrincipal(async () =>
                {
                    if (telefone.Modais.Count > 0) await Application.Current.MainPage.Navigation.PopModalAsync();
                    else await ((FlyoutPage)Application.Current.MainPage).Detail.Navigation.PopAsync();
                });
            }
            return abertas;
        }

        [Fact]
        public void UmErroNaSincronizacaoMantemAListaGuardada()
        {
            var telefone = Aplicativo.Logado();
            var timeline = telefone.ViewModel<TimelineViewModel>();
            // The item codes are kept in order so the list after the failed sync can be compared
            // element by element.
            var antes = timeline.Itens.Select(i => i.CdLinhaTempo).ToList();

            telefone.Rede = NetworkAccess.None;
            telefone.Tocar(timeline.SincronizarDadosCommand);

            // The failure must leave the app on the timeline page, with the stored items
            // unchanged.
            Assert.Equal("page: Linha do tempo [TimelineView]", telefone.Tela);
            Assert.Equal(antes, timeline.Itens.Select(i => i.CdLinhaTempo));
        }
    }
}
