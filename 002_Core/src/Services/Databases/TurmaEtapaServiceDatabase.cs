/*
 * Reads and stores TurmaEtapaModel records in the local Realm database. The queries find the stage
 * whose date range contains a given moment, the active stages of a TurmaModel sorted by
 * NrOrdenacao, or one stage by primary key. Sincronizar upserts stages received from the API in a
 * single write transaction, linking each one to a TurmaModel that has to be stored already.
 */
using Core.Interfaces;
using Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Plugins;

namespace Core.Services.Databases
{
    public class TurmaEtapaServiceDatabase : ITurmaEtapaRepository
    {
        /// <summary>
        /// Both bounds are inclusive and SnAtivo is not checked. If several stages cover dtBase, no
        /// ordering here decides which one is returned; null means no stage covers it.
        /// </summary>
        public TurmaEtapaModel CarregarEtapaAtual(TurmaModel turmaModel, DateTimeOffset dtBase)
        {
            return RealmPlugin.Instance.GetRealm()
                                        .All<TurmaEtapaModel>()
                                        .Where(te => te.ObjTurma == turmaModel)
                                        .Where(te => te.DtInicio <= dtBase && te.DtFim >= dtBase)
                                        .FirstOrDefault();
        }

        /// <summary>
        /// ToList fixes which records the returned list holds at call time.
        /// </summary>
        public IList<TurmaEtapaModel> CarregarEtapasTurma(TurmaModel turmaModel)
        {
            return RealmPlugin.Instance.GetRealm()
                                       .All<TurmaEtapaModel>()
                                       .Where(e => e.ObjTurma == turmaModel)
                                       .Where(e => e.SnAtivo == true)
                                       .OrderBy(e => e.NrOrdenacao)
                                       .ToList();
        }

        /// <summary>
        /// Looks up by primary key and returns null when the id is not stored.
        /// </summary>
        public TurmaEtapaModel CarregarPorId(int id)
        {
            return RealmPlugin.Instance.GetRealm()
                                       .Find<TurmaEtapaModel>(id);
        }

        public async Task Sincronizar(IList<DTOs.Api.TurmasEtapa> turmasEtapas)
        {
            // WriteAsync hands the callback its own Realm instance, so every lookup inside uses
            // tempRealm, and all items are written in one transaction.
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                foreach(var itemTurmasEtapa in turmasEtapas)
                {
                    var turmaEtapa = tempRealm.Find<TurmaEtapaModel>(itemTurmasEtapa.CdTurmaEtapa);
                    if (turmaEtapa == null)
                    {
                        turmaEtapa = new TurmaEtapaModel { CdTurmaEtapa = itemTurmasEtapa.CdTurmaEtapa };
                    }

                    // Find returns null for a CdTurma not yet stored, which leaves ObjTurma empty;
                    // turmas have to be synced first for the link to be set.
                    turmaEtapa.ObjTurma = tempRealm.Find<TurmaModel>(itemTurmasEtapa.CdTurma);
                    turmaEtapa.NrEtapa = itemTurmasEtapa.NrEtapa;
                    turmaEtapa.NrOrdenacao = itemTurmasEtapa.NrOrdenacao;
                    turmaEtapa.DtInicio = itemTurmasEtapa.DtInicio;
                    turmaEtapa.DtFim = itemTurmasEtapa.DtFim;
                    turmaEtapa.DtLiberacaoNp = itemTurmasEtapa.DtLiberacaoNp;
                    turmaEtapa.DtLiberacaoRe = itemTurmasEtapa.DtLiberacaoRe;
                    turmaEtapa.DtLiberacaoMp = itemTurmasEtapa.DtLiberacaoMp;
                    turmaEtapa.SnAtivo = itemTurmasEtapa.SnAtivo;
                    
                    // A record found above is already managed, so its assignments are already
                    // recorded and Add only inserts the new ones. No key clash arises with update:
                    // false because new objects are created only for keys that Find did not
                    // return.
                    tempRealm.Add(turmaEtapa, update: false);
                }
            });
        }
    }
}
