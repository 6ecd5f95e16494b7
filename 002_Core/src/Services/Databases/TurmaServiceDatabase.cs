/*
 * Loads TurmaModel records from the local Realm database by primary key. It also upserts turmas
 * received from the API inside one write transaction, copying each DTO's fields and linking each
 * turma to a stored CursoModel.
 */
using System;
using Core.Interfaces;
using Core.DTOs.Api;
using Core.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Plugins;

namespace Core.Services.Databases
{
    public class TurmaServiceDatabase : ITurmaRepository
    {
        /// <summary>
        /// Returns null when the id is not stored.
        /// </summary>
        public TurmaModel CarregarPorId(int id)
        {
            return RealmPlugin.Instance.GetRealm()
                                       .Find<TurmaModel>(id);
        }

        public async Task Sincronizar(IList<Turma> turmas)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                foreach(var itemTurma in turmas)
                {
                    // An existing record is updated in place, and a CdTurma not found creates a
                    // new model with that key.
                    var turma = tempRealm.Find<TurmaModel>(itemTurma.CdTurma);
                    if(turma == null)
                    {
                        turma = new TurmaModel { CdTurma = itemTurma.CdTurma };
                    }

                    // This is null when the CdCurso is not stored yet, so cursos must be synced
                    // first for the link to exist.
                    turma.ObjCurso = tempRealm.Find<CursoModel>(itemTurma.CdCurso);
                    turma.DsAnosemestre = itemTurma.DsAnosemestre;
                    turma.DsChaveTurma = itemTurma.DsChaveTurma;
                    turma.DsDescricao = itemTurma.DsDescricao;
                    turma.DsTurno = itemTurma.DsTurno;
                    turma.DsSerie = itemTurma.DsSerie;
                    turma.DsDescricaoEtapa = itemTurma.DsDescricaoEtapa;
                    turma.DsEtapaAbreviado = itemTurma.DsEtapaAbreviado;
                    turma.DsDescricaoEtapaFinal = itemTurma.DsDescricaoEtapaFinal;
                    turma.SnAtivo = itemTurma.SnAtivo;

                    // Found records are already managed; Add inserts the newly created ones, whose
                    // keys Find had just shown to be absent.
                    tempRealm.Add(turma, update: false);
                }
            });
        }
    }
}
