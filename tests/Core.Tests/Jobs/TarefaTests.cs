/*
 * Tests the task list of the signed-in profile: the default period text, text search, validation
 * of the period filter, and the read mark on opened tasks. The read mark must survive a sync, a
 * restart over the same data folder, and a fresh login elsewhere. A last test delivers a push for
 * a task detail and checks that the detail page opens but shows an error dialog and holds no task.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Core.ViewModels;
using Phone;
using Xamarin.Forms;
using Xunit;
using static Core.Tests.Aplicativo;

namespace Core.Tests.Jobs
{
    public class TarefaTests
    {
        static readonly CultureInfo PtBr = new CultureInfo("pt-BR");


        static TarefaViewModel AbrirTarefas(Telefone telefone)
        {
            telefone.AbrirMenu("MENU-TAREFA");
            return telefone.ViewModel<TarefaViewModel>();
        }

        [Fact]
        public void TarefaAbertaFicaLidaSincronizaESobreviveAoReinicio()
        {
            var telefone = Aplicativo.Logado();
            var tarefas = AbrirTarefas(telefone);

            var hoje = DateTime.Today;
            // The default window spans one month before to one month after today, so tasks with
            // future deadlines are listed.
            Assert.Equal($"Filtro de {hoje.AddMonths(-1).ToString("d", PtBr)} à {hoje.AddMonths(1).ToString("d", PtBr)}", tarefas.DescricaoFiltroPeriodo);
            // Tasks come in the order 2501, 2502.
            Assert.Equal(new[] { 2501, 2502 }, tarefas.Tarefas.Select(t => t.CdTarefa));

            telefone.Tocar(tarefas.NavegarParaDetalhesCommand, tarefas.Tarefas[0]);
            var detalhe = telefone.ViewModel<TarefaDetalheViewModel>();
            Assert.Equal("page: Detalhes da tarefa [TarefaDetalheView]", telefone.Tela);
            Assert.Equal("Resolver os exercícios 1 a 10 da lista de frações.", detalhe.Tarefa.MeTarefa);
            // The read flag is set on opening, before any sync has run.
            Assert.True(detalhe.Tarefa.SnLido);

            // The next sync sends the receipt; the server's answer then carries it back (dt_lido).
            telefone.AbrirMenu("MENU-LINHA-DO-TEMPO");
            telefone.Tocar(telefone.ViewModel<TimelineViewModel>().SincronizarDadosCommand);

            var reiniciado = new Telefone(telefone.Pasta);
            reiniciado.Iniciar();
            var tarefa = AbrirTarefas(reiniciado).Tarefas[0];
            // The deadline four days ahead is the fact the later period test relies on;
            // DtPrazoEntrega is cut to its date.
            Assert.Equal((2501, 1002, 201, 41, "Matemática", "Resolver os exercícios 1 a 10 da lista de frações.", hoje.AddDays(4).Date, true),
                (tarefa.CdTarefa, tarefa.CdPessoa, tarefa.CdTurma, tarefa.CdDisciplina, tarefa.DsDisciplina, tarefa.MeTarefa, tarefa.DtPrazoEntrega.Date, tarefa.SnLido));

            // Another phone gets the read state from the server.
            Assert.True(AbrirTarefas(Aplicativo.Logado()).Tarefas.Single(t => t.CdTarefa == 2501).SnLido);
        }

        [Fact]
        public void BuscaPorTextoEFiltroDePeriodo()
        {
            var telefone = Aplicativo.Logado();
            var tarefas = AbrirTarefas(telefone);

            // Upper-case "CAPÍTULO", accent included, matches only task 2502, so search ignores
            // case.
            telefone.NoPrincipal(() => tarefas.TextoBusca = "CAPÍTULO");
            Assert.Equal(new[] { 2502 }, tarefas.Tarefas.Select(t => t.CdTarefa));
            // An empty search lists both tasks again.
            telefone.NoPrincipal(() => tarefas.TextoBusca = "");
            Assert.Equal(2, tarefas.Tarefas.Count);

            telefone.Tocar(tarefas.AbrirTelaFiltroPeriodoCommand);
            var filtro = telefone.ViewModel<TarefaFiltroViewModel>();
            // A start one day after the end must be rejected; the dialog is the last line of Tela.
            telefone.NoPrincipal(() => filtro.DtInicio = filtro.DtFim.AddDays(1));
            telefone.Tocar(filtro.FiltrarCommand);
            Assert.Equal("dialog: Período inválido: A data inicial deve ser menor ou igual que a data final. [Ok, entendi]", telefone.Tela.Split(Environment.NewLine).Last());
            telefone.Responder("Ok, entendi");

            var hoje = DateTime.Today;
            // Today to ten days ahead keeps 2501, due in four days, and leaves out 2502.
            telefone.NoPrincipal(() => { filtro.DtInicio = hoje; filtro.DtFim = hoje.AddDays(10); });
            telefone.Tocar(filtro.FiltrarCommand);

            Assert.Equal("page: Tarefas [TarefaView]", telefone.Tela);
            Assert.Equal($"Filtro de {hoje.ToString("d", PtBr)} à {hoje.AddDays(10).ToString("d", PtBr)}", tarefas.DescricaoFiltroPeriodo);
            Assert.Equal(new[] { 2501 }, tarefas.Tarefas.Select(t => t.CdTarefa));
        }

        [Fact]
        public void DetalheSemTodasAsChavesMostraMensagem()
        {
            var telefone = Aplicativo.Logado();

            // The push names the person, the detail screen, its title and the task code.
            telefone.EntregarPush(new Dictionary<string, string>
            {
                { "cd_pessoa", "1002" }, { "tela", "TAREFA_DETALHE" }, { "titulo_tela", "Detalhes da tarefa" }, { "cd_tarefa", "2501" }
            }, "Nova tarefa", "Matemática");
            // Tapping the notification is what opens the screen named in the push.
            telefone.TocarNotificacao();

            // The detail page is still pushed (first line of Tela) with the error dialog above it
            // (last line).
            Assert.Equal("page: Detalhes da tarefa [TarefaDetalheView]", telefone.Tela.Split(Environment.NewLine).First());
            Assert.Equal("dialog: Ops, algo está errado: Não foi possível carregar as informações do usuário logado. [Ok, entendi]", telefone.Tela.Split(Environment.NewLine).Last());
            // Tarefa stays null, so the page has nothing to show behind the dialog.
            Assert.Null(telefone.ViewModel<TarefaDetalheViewModel>().Tarefa);
        }
    }
}
