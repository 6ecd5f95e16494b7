/*
 * Stores and queries ParecerDescritivoModel rows in the local Realm database. CarregarParecer
 * returns the active rows for one enrollment, class stage and subject. Sincronizar upserts a
 * server batch in one write transaction and keeps the local receipt and read dates in step with
 * the server. The first time an item arrives unconfirmed, it also queues a pending
 * ControleConteudoModel so the receipt can be reported back.
 */
using System;
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Core.Services.Databases
{
    public class ParecerDescritivoServiceDatabase : IParecerDescritivoRepository
    {
        /// <summary>
        /// All four conditions must hold, so inactive rows are left out; no ordering is applied to
        /// the result.
        /// </summary>
        public IList<ParecerDescritivoModel> CarregarParecer(int cdMatricula, int cdTurmaEtapa, int cdDisciplina)
        {
            return RealmPlugin.Instance.GetRealm().All<ParecerDescritivoModel>()
                                                  .Where(p => p.CdMatricula == cdMatricula)
                                                  .Where(p => p.CdTurmaEtapa == cdTurmaEtapa)
                                                  .Where(p => p.CdDisciplina == cdDisciplina)
                                                  .Where(p => p.SnAtivo == true)
                                                  .ToList();
        }

        public async Task Sincronizar(IList<ParecerDescritivo> pareceres)
        {
            Realms.Realm realm = RealmPlugin.Instance.GetRealm();

            await realm.WriteAsync(tempRealm =>
            {
                // Captured once per batch, so every receipt stamp and control entry written in
                // this transaction carries the same timestamp.
                var now = DateTimeOffset.Now;

                foreach (ParecerDescritivo parecer in pareceres)
                {
                    // A local row is identified by CdFichaIndividualMedia, CdFichaIndividual and
                    // CdMatricula together; every other field is overwritten from the server on
                    // each sync.
                    ParecerDescritivoModel parecerModel = tempRealm.All<ParecerDescritivoModel>()
                                                                   .Where(p => p.CdFichaIndividualMedia == parecer.CdFichaIndividualMedia)
                                                                   .Where(p => p.CdFichaIndividual == parecer.CdFichaIndividual)
                                                                   .Where(p => p.CdMatricula == parecer.CdMatricula)
                                                                   .FirstOrDefault();

                    if (parecerModel == null)
                    {
                        // Only the three identifying codes are set here; the assignments below
                        // fill the rest for new and existing rows alike.
                        parecerModel = new ParecerDescritivoModel
                        {
                            CdFichaIndividualMedia = parecer.CdFichaIndividualMedia,
                            CdFichaIndividual = parecer.CdFichaIndividual,
                            CdMatricula = parecer.CdMatricula
                        };

                    }

                    parecerModel.CdPessoa = parecer.CdPessoa;
                    parecerModel.CdResponsavel = parecer.CdResponsavel;
                    parecerModel.CdCliente = parecer.CdCliente;
                    parecerModel.CdTurmaEtapa = parecer.CdTurmaEtapa;
                    parecerModel.NrEtapa = parecer.NrEtapa;
                    parecerModel.CdDisciplina = parecer.CdDisciplina;
                    parecerModel.DsTitulo = parecer.DsTitulo;
                    parecerModel.DsDescricao = parecer.DsDescricao;
                    parecerModel.NrOrdem = parecer.NrOrdem;
                    parecerModel.SnAtivo = parecer.SnAtivo;

                    // A null DtRecebido from the server means the device has not yet confirmed
                    // receipt. The local row is stamped once and a pending control entry is queued
                    // so the confirmation can be sent. When the server already has a date, the
                    // local DtRecebido takes it.
                    if (parecer.DtRecebido == null && parecerModel.DtRecebido == default(DateTimeOffset))
                    {
                        parecerModel.DtRecebido = now;

                        // The control entry gets a fresh GUID id, so it never collides with an
                        // earlier entry; it refers to the item by CdFichaIndividual and starts
                        // with the Pendente status.
                        ControleConteudoModel conteudo = new ControleConteudoModel
                        {
                            Id = Guid.NewGuid().ToString(),
                            CdChave = (int)MobileServices.Tipo.Chaves.ChavesControleConteudo.ParecerDescritivo,
                            CdConteudo = parecer.CdFichaIndividual,
                            CdResponsavel = parecer.CdResponsavel,
                            CdAluno = parecer.CdPessoa,
                            CdCliente = parecer.CdCliente,
                            DtRecebido = now,
                            DtControle = now,
                            CdStatusSincronizacao = (int)MobileServices.Tipo.StatusSincronizacao.Pendente
                        };

                        tempRealm.Add(conteudo, false);
                    }
                    else if (parecer.DtRecebido != null)
                    {
                        parecerModel.DtRecebido = parecer.DtRecebido.Value;
                    }

                    parecerModel.DtLido = parecer.DtLido;
                    // The read flag is derived rather than copied: a null DtLido from the server
                    // means unread, and any date means read.
                    parecerModel.SnLido = parecer.DtLido != null;

                    // Inserts a new row; a row found by the query is already stored, and the
                    // assignments above update it in place.
                    tempRealm.Add(parecerModel, false);
                }
            });
        }
    }
}
