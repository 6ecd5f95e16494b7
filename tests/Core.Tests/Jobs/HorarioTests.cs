/*
 * Writes a schedule entry that the server does not send into Realm, syncs, and checks that the
 * schedule page shows only the server's entries, grouped by weekday in order. Tapping an entry
 * opens its detail with teacher, day, period and class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core.Models;
using Core.Plugins;
using Core.ViewModels;
using Phone;
using Xamarin.Forms;
using Xunit;

namespace Core.Tests.Jobs
{
    public class HorarioTests
    {
        [Fact]
        public void HorarioDoSemestrePorDiaDaSemanaRefeitoACadaSincronizacao()
        {
            var telefone = Aplicativo.Logado();
            // An entry the server no longer sends (a class dropped since the last sync).
            telefone.NoPrincipal(() =>
            {
                var realm = RealmPlugin.Instance.GetRealm();
                realm.Write(() => realm.Add(new HorarioModel
                {
                    CdHorario = 2699, NrOrdenacao = 9, CdPessoa = 1002, DsAnosemestre = DateTime.Today.Year.ToString(),
                    DsDiaSemana = "Sexta-feira", DsPeriodo = "09:00 - 09:50", DsDisciplina = "Artes", DsProfessor = "Rui Melo", DsTurma = "7º Ano A"
                }));
            });
            telefone.Tocar(telefone.ViewModel<TimelineViewModel>().SincronizarDadosCommand);

            telefone.AbrirMenu("MENU-HORARIO");
            Assert.Equal("page: Horário [HorarioView]", telefone.Tela);
            var horario = telefone.ViewModel<HorarioViewModel>();
            // No Friday group appears, so the sync rebuilt the table instead of merging with it.
            Assert.Equal(new[]
            {
                "Segunda-feira: 07:00 - 07:50 Matemática, 07:50 - 08:40 Português",
                "Terça-feira: 07:00 - 07:50 Ciências, 07:50 - 08:40 Matemática"
            }, horario.Horarios.Select(g => g.DsDiaSemana + ": " + string.Join(", ", g.Select(h => h.DsPeriodo + " " + h.DsDisciplina))));

            // The first entry of the second group, Tuesday's first class, is tapped.
            telefone.Tocar(horario.SelecionaItemCommand, horario.Horarios[1][0]);
            Assert.Equal("page: Ciências [HorarioDetalheView]", telefone.Tela);
            var detalhe = telefone.ViewModel<HorarioDetalheViewModel>().Horario;
            Assert.Equal(("Sofia Ramos", "Terça-feira", "07:00 - 07:50", "7º Ano A"), (detalhe.DsProfessor, detalhe.DsDiaSemana, detalhe.DsPeriodo, detalhe.DsTurma));
        }
    }
}
