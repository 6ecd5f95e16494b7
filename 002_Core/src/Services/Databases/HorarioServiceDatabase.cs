/*
 * Holds class timetables by person and term in the local Realm store. The readers filter by person
 * and term, and Sincronizar replaces the whole timetable table, for every person, with the list it
 * receives.
 */
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Realms;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Core.Services.Databases
{
    public class HorarioServiceDatabase : IHorarioRepository
    {
        /// <summary>
        /// Ordered by NrOrdenacao.
        /// </summary>
        public IList<HorarioModel> CarregarHorarios(int cdPessoa, string dsAnosemestre)
        {
            return RealmPlugin.Instance.GetRealm().All<HorarioModel>().Where(h => h.CdPessoa == cdPessoa).Where(h => h.DsAnosemestre == dsAnosemestre).OrderBy(h => h.NrOrdenacao).ToList();
        }

        public HorarioModel CarregarPorId(int cdPessoa, string dsAnosemestre, int cdHorario)
        {
            // Returns the first match or null. The same CdHorario can be stored under several
            // NrOrdenacao values, since the sync key includes them, so this returns one of those
            // rows.
            return RealmPlugin.Instance.GetRealm().All<HorarioModel>().Where(h => h.CdPessoa == cdPessoa).Where(h => h.DsAnosemestre == dsAnosemestre).Where(h => h.CdHorario == cdHorario).FirstOrDefault();
        }

        public async Task Sincronizar(IList<Horario> horarios)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync((tempRealm) => {

                // Every stored row is deleted first, in the same transaction, so rows missing from
                // the incoming list disappear.
                tempRealm.RemoveAll<HorarioModel>();
                foreach (var horario in horarios)
                {
                    // After the wipe, this lookup finds only rows added earlier in this loop, so
                    // an incoming duplicate with the same four key values updates that row instead
                    // of adding a second one.
                    var model = tempRealm.All<HorarioModel>().Where(h => h.CdHorario == horario.CdHorario).Where(h => h.NrOrdenacao == horario.NrOrdenacao).Where(h => h.CdPessoa == horario.CdPessoa).Where(h => h.DsAnosemestre == horario.DsAnosemestre).FirstOrDefault();
                    if (model == null)
                    {
                        model = new HorarioModel();
                        model.CdHorario = horario.CdHorario;
                        model.NrOrdenacao = horario.NrOrdenacao;
                        model.CdPessoa = horario.CdPessoa;
                        model.DsAnosemestre = horario.DsAnosemestre;
                    }
                    model.DsProfessor = horario.DsProfessor;
                    model.DsDiaSemana = horario.DsDiaSemana;
                    model.DsPeriodo = horario.DsPeriodo;
                    model.DsDisciplina = horario.DsDisciplina;
                    model.DsTurma = horario.DsTurma;

                    tempRealm.Add(model, update: false);
                }
            });
        }
    }
}
