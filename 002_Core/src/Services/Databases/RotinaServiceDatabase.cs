/*
 * Reads routine records for a matriculation and keeps them in step with the server in the local
 * Realm database. Sincronizar upserts server routines by CdRotina, and MarcarLido sets the read
 * flag. Both queue ControleConteudoModel events with status AguardandoEnvio: Sincronizar for a
 * first receipt and MarcarLido for each read. On every sync the read state from the server
 * overwrites the local flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.DTOs;
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;

namespace Core.Services.Databases
{
    public class RotinaServiceDatabase : IRotinaRepository
    {
        /// <summary>
        /// Returns the routine only while it is active; an inactive or unknown code yields null.
        /// </summary>
        public RotinaModel CarregarPorCdRotina(int cdRotina) =>
            RealmPlugin
                .Instance
                .GetRealm()
                .All<RotinaModel>()
                .Where(r => r.CdRotina == cdRotina)
                .Where(r => r.SnAtivo == true)
                .FirstOrDefault();

        /// <summary>
        /// Returns the active routines of one matriculation whose DtRotina lies within both filter
        /// bounds, inclusive, newest first.
        /// </summary>
        public IList<RotinaModel> CarregarRotinas(int cdMatricula, FiltroRotinaPeriodoDTO filtroPeriodo) =>
            RealmPlugin
                .Instance
                .GetRealm()
                .All<RotinaModel>()
                .Where(r => r.CdMatricula == cdMatricula)
                .Where(r => r.SnAtivo == true)
                .Where(r => r.DtRotina >= filtroPeriodo.DtInicioOffsetFirstTime)
                .Where(r => r.DtRotina <= filtroPeriodo.DtFimOffsetLastTime)
                .OrderByDescending(r => r.DtRotina)
                .ToList();

        /// <summary>
        /// This uses Find, so unlike CarregarPorCdRotina it also marks an inactive routine. Each
        /// call queues another read event, even for a routine that was already read.
        /// </summary>
        public void MarcarLido(int cdRotina)
        {
            var realm = RealmPlugin.Instance.GetRealm();
            var rotinaModel = realm.Find<RotinaModel>(cdRotina);

            if (rotinaModel is null)
                return;

            realm.Write(() =>
            {
                // The routine and the event get the same timestamp, so both show the same read
                // time.
                var dataLido = DateTimeOffset.Now;

                rotinaModel.SnLido = true;
                rotinaModel.DtLido = dataLido;

                realm.Add(rotinaModel, update: false);

                var controleConteudoModel = new ControleConteudoModel
                {
                    Id = Guid.NewGuid().ToString(),
                    CdChave = (int)ControleConteudoEnum.Chave.Rotina,
                    CdConteudo = rotinaModel.CdRotina,
                    CdResponsavel = rotinaModel.CdResponsavel,
                    CdAluno = rotinaModel.CdPessoa,
                    CdCliente = rotinaModel.CdCliente,
                    DtLido = dataLido,
                    DtControle = dataLido,
                    CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                };

                realm.Add(controleConteudoModel, update: false);
            });
        }

        public async Task Sincronizar(IList<Rotina> rotinas)
        {
            await
                RealmPlugin
                    .Instance
                    .GetRealm()
                    .WriteAsync(tempRealm =>
                    {
                        // One timestamp serves the whole batch and is used for every receipt
                        // stamped in this sync.
                        var dtControle = DateTimeOffset.Now;

                        foreach (var rotina in rotinas)
                        {
                            // Looks the routine up by primary key in tempRealm; a missing routine
                            // is created with only its key set.
                            var localRotina = tempRealm.Find<RotinaModel>(rotina.CdRotina);

                            if (localRotina is null)
                            {
                                localRotina = new RotinaModel();
                                localRotina.CdRotina = rotina.CdRotina;
                            }

                            localRotina.CdPessoa = rotina.CdPessoa;
                            localRotina.CdResponsavel = rotina.CdResponsavel;
                            localRotina.CdCliente = rotina.CdCliente;
                            localRotina.CdMatricula = rotina.CdMatricula;
                            localRotina.SnAtivo = rotina.SnAtivo;
                            localRotina.DsCurso = rotina.DsCurso;
                            localRotina.DsTurma = rotina.DsTurma;
                            localRotina.DsProfessor = rotina.DsProfessor;
                            localRotina.DtRotina = rotina.DtRotina;
                            localRotina.MeDescricaoAtividadeOpcao = rotina.MeDescricaoAtividadeOpcao;
                            localRotina.MeDescricaoDetalhe = rotina.MeDescricaoDetalhe;

                            // A null DtRecebido from the server means the receipt was never
                            // reported. This stamps it locally and queues a report once. A date
                            // from the server is copied.
                            if (rotina.DtRecebido is null && localRotina.DtRecebido == default(DateTimeOffset))
                            {
                                // Example: on a first sync, a new routine with a null server date
                                // is stamped with dtControle here and one event is queued. On a
                                // second sync with the date still null, the local date is no
                                // longer default, so neither branch runs and the first stamp
                                // stays.
                                localRotina.DtRecebido = dtControle;

                                var controleConteudoModel = new ControleConteudoModel
                                {
                                    Id = Guid.NewGuid().ToString(),
                                    CdChave = (int)ControleConteudoEnum.Chave.Rotina,
                                    CdConteudo = rotina.CdRotina,
                                    CdResponsavel = rotina.CdResponsavel,
                                    CdAluno = rotina.CdPessoa,
                                    CdCliente = rotina.CdCliente,
                                    DtRecebido = dtControle,
                                    DtControle = dtControle,
                                    CdStatusSincronizacao = (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio
                                };

                                tempRealm.Add(controleConteudoModel, update: false);
                            }
                            else if (rotina.DtRecebido != null)
                            {
                                localRotina.DtRecebido = rotina.DtRecebido.Value;
                            }

                            // The server's read state wins: if the server has no DtLido yet, a
                            // read mark set locally by MarcarLido is cleared back to unread here.
                            localRotina.DtLido = rotina.DtLido;
                            localRotina.SnLido = (rotina.DtLido is null) ? false : true;

                            // Adds a new routine. For a routine already stored, the assignments
                            // above were written to the managed object inside the transaction.
                            tempRealm.Add(localRotina, update: false);
                        }
                    });
        }
    }
}
