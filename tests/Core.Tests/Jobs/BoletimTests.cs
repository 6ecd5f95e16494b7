/*
 * Exercises the grades screens. The Boletim helper either opens them from the side menu or
 * switches tabs on the TabbedPage that parents the current page, then waits for loading to end.
 * Disciplinas and Lista turn the view models into one string each, and Voltar pops one page. The
 * tests cover the term the screen opens on, unread counts and the read time the next sync sends,
 * values hidden until their release date, descriptive reviews grouped under their title, and a
 * push for an exam the phone does not have.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json.Nodes;
using Core.DTOs;
using Core.Models;
using Core.ViewModels;
using Phone;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests.Jobs
{
    public class BoletimTests
    {
        /// <summary>Opens the grades (or taps a term's tab) and waits while the term loads.</summary>
        static BoletimTabViewModel Boletim(Telefone telefone, string aba = null)
        {
            // The menu opens only when no tab is named; naming a tab assumes the grades are
            // already the current page, since the tabs are reached through its parent.
            if (aba == null) telefone.AbrirMenu("MENU-BOLETIM");
            var abas = (TabbedPage)telefone.Pagina.Parent;
            if (aba != null) telefone.NoPrincipal(() => abas.CurrentPage = abas.Children.First(c => c.Title == aba));
            var boletim = telefone.ViewModel<BoletimTabViewModel>();
            // Loading runs in the background, so the assertions wait for IsBusy to clear;
            // AguardarAte returns false on timeout and fails the test here.
            Assert.True(telefone.AguardarAte(() => !boletim.IsBusy));
            return boletim;
        }

        static string Disciplinas(BoletimTabViewModel boletim)
            => string.Join(" | ", boletim.Disciplinas.Select(d => FormattableString.Invariant($"{d.DsDisciplina} {d.VlNotaMediaDisciplina} {d.DsSituacaoDisciplina}")));

        /// <summary>The subject's list as the user reads it: each group's title, then its items.</summary>
        static string Lista(Telefone telefone, BoletimTabViewModel boletim, string disciplina)
        {
            telefone.Tocar(boletim.ItemSelecionadoCommand, boletim.Disciplinas.First(d => d.DsDisciplina == disciplina));
            var lista = telefone.ViewModel<BoletimListaViewModel>();
            // Each group prints as its left title, a colon and its items joined by commas, and the
            // groups are joined by " | "; a list with no groups gives an empty string.
            return string.Join(" | ", lista.BoletimLista.Select(g => g.TituloEsquerda + ": " + string.Join(", ", g.Select(item => item switch
            {
                ProvaDTO p => FormattableString.Invariant($"{p.DsProva} {p.VlNota}"),
                MediaModel m => FormattableString.Invariant($"{m.DsDescricao} {m.VlNota}"),
                ParecerDescritivoModel p => p.DsTitulo,
                _ => item.ToString()
            }))));
        }

        /// <summary>
        /// PopAsync is started on the main thread and not awaited.
        /// </summary>
        static void Voltar(Telefone telefone) => telefone.NoPrincipal(() => telefone.Pagina.Navigation.PopAsync());

        [Fact]
        public void AbreNaEtapaAtualEAProvaAbertaFicaLidaNaProximaSincronizacao()
        {
            var telefone = Aplicativo.Logado();
            var boletim = Boletim(telefone);

            Assert.Equal(new[] { "1º Bim", "2º Bim", "Final" }, ((TabbedPage)telefone.Pagina.Parent).Children.Select(c => c.Title));
            Assert.Equal("page: 2º Bim [BoletimAndroidView]", telefone.Tela);
            // Three spaces before the bar come from the two empty values plus the separator's own
            // space.
            Assert.Equal("Matemática   | Português  ", Disciplinas(boletim));
            // Unread counts follow the subject order, so the first subject has one unread item.
            Assert.Equal(new[] { 1, 0 }, boletim.Disciplinas.Select(d => d.NrNaoLido));

            // The score of Prova 3 waits for the end of the term.
            Assert.Equal("2º Bimestre: Prova 3 ", Lista(telefone, boletim, "Matemática"));
            var lista = telefone.ViewModel<BoletimListaViewModel>();
            // Opens the first item of the first group, which is the only exam listed.
            telefone.Tocar(lista.SelecionaItemCommand, lista.BoletimLista[0][0]);
            Assert.Equal("page: Prova 3 [BoletimDetalheView]", telefone.Tela);
            Assert.Equal("Carla Dias", telefone.ViewModel<BoletimDetalheViewModel>().Prova.DsProfessor);
            Assert.Contains("Matemática", Aplicativo.Elementos(telefone.Pagina).OfType<Label>().Select(l => l.Text));

            // Two pops leave the detail and then the list, returning to the tabs.
            Voltar(telefone);
            Voltar(telefone);
            // Opening the exam's detail cleared the first subject's unread count.
            Assert.Equal(new[] { 0, 0 }, boletim.Disciplinas.Select(d => d.NrNaoLido));

            telefone.AbrirMenu("MENU-LINHA-DO-TEMPO");
            telefone.Tocar(telefone.ViewModel<TimelineViewModel>().SincronizarDadosCommand);
            using var http = new HttpClient();
            // Posts straight to the server's sync endpoint for the filtered people to read what
            // the server stored after the app's sync.
            var resposta = JsonNode.Parse(http.PostAsync(Servidor.Url + "/mobile/v3.0/sincronizacao?ds_filtro=1001|1002", new StringContent("{}")).Result.Content.ReadAsStringAsync().Result);
            // Single throws unless exactly one exam with that code is returned.
            var prova = resposta["resultado"]["provas"].AsArray().Single(p => (int)p["cd_prova"] == 703);
            // A read time present on the server shows the app's sync sent the read mark.
            Assert.NotNull(prova["dt_lido"]);
        }

        [Fact]
        public void NotaMediaESituacaoSoAparecemQuandoLiberadasNaDataDaSincronizacao()
        {
            var telefone = Aplicativo.Logado();

            // Term 1: Matemática released 8 days ago, Português has no release date.
            Boletim(telefone);
            var boletim = Boletim(telefone, "1º Bim");
            Assert.Equal("Matemática 7.8  | Português  ", Disciplinas(boletim));
            Assert.Equal("1º Bimestre: Prova 1 8.5, Prova 2 7 | Média do bimestre: Média do bimestre 7.8, Nota final do bimestre 7.8", Lista(telefone, boletim, "Matemática"));
            Voltar(telefone);

            // The final result of this year is released in 30 days: no average, no situation, no group.
            boletim = Boletim(telefone, "Final");
            Assert.Equal("Matemática  ", Disciplinas(boletim));
            // No group at all for the final result, so the list renders as an empty string.
            Assert.Equal("", Lista(telefone, boletim, "Matemática"));

            // Last year's enrolment, released long ago: average and situation.
            telefone.EscolherMatricula(302);
            // After switching to the other enrolment, opening the grades lands on the Final tab.
            boletim = Boletim(telefone);
            Assert.Equal("page: Final [BoletimAndroidView]", telefone.Tela);
            Assert.Equal("Matemática 8.2 Aprovado", Disciplinas(boletim));
        }

        [Fact]
        public void PareceresDescritivosFormamUmGrupoComSeuTitulo()
        {
            var telefone = Aplicativo.Logado();
            // Switches the selected profile before the grades are opened, so they load for that
            // student.
            telefone.TocarPerfil("Beatriz Costa");

            var boletim = Boletim(telefone);
            Assert.Equal("Linguagem  ", Disciplinas(boletim));
            // The group title and the first review share the same text; the second review follows
            // it.
            Assert.Equal("Leitura e escrita: Leitura e escrita, Convivência", Lista(telefone, boletim, "Linguagem"));
        }

        [Fact]
        public void PushDeUmaProvaQueOCelularNaoTemAbreODetalheSemProva()
        {
            var telefone = Aplicativo.Logado();
            telefone.EntregarPush(new System.Collections.Generic.Dictionary<string, string>
                { ["cd_pessoa"] = "1002", ["tela"] = "BOLETIM_DETALHE", ["titulo_tela"] = "Nota lançada", ["cd_fi_prova"] = "899" }, corpo: "Nota lançada");
            telefone.TocarNotificacao();

            Assert.Equal("page: Nota lançada [BoletimDetalheView]", telefone.Tela);
            // The detail opens with no exam and no error dialog instead of failing.
            Assert.Null(telefone.ViewModel<BoletimDetalheViewModel>().Prova);
            Assert.Null(telefone.Dialogo);
        }
    }
}
