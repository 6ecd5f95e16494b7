/*
 * Reads and stores a student's enrollment stages in the local Realm store, keyed by enrollment
 * code and stage number. Both readers see only active stages, and Sincronizar upserts the stages
 * sent by the server in one write transaction.
 */
using Core.DTOs;
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Realms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Core.Services.Databases
{
    public class EtapaServiceDatabase : IEtapaRepository
    {
        /// <summary>
        /// When several active stages are flagged current, the one with the highest NrOrdenacao
        /// wins; if stages ordered 1 and 2 are both flagged, stage 2 is returned. Returns null when
        /// none is flagged.
        /// </summary>
        public EtapaModel CarregarEtapaAtual(int cdMatricula)
        {
            var realm = RealmPlugin.Instance.GetRealm();

            return realm.All<EtapaModel>().Where(e => e.CdMatricula == cdMatricula).Where(e => e.SnEtapaAtual == true).Where(e => e.SnAtivo == true).OrderByDescending(e => e.NrOrdenacao).FirstOrDefault();
        }

        public IList<EtapaModel> CarregarEtapas(int cdMatricula)
        {
            var realm = RealmPlugin.Instance.GetRealm();

            // Sorted ascending by NrOrdenacao, not by stage number.
            return realm.All<EtapaModel>().Where(e => e.CdMatricula == cdMatricula).Where(e => e.SnAtivo == true).OrderBy(e => e.NrOrdenacao).ToList();
        }

        public async Task Sincronizar(IList<Etapa> etapas)
        {
            var realm = RealmPlugin.Instance.GetRealm();
            await realm.WriteAsync((tempRealm) => {

                var agora = DateTimeOffset.Now;

                foreach (var etapa in etapas)
                {
                    // An existing stage is found by the pair of enrollment code and stage number.
                    // A new one gets that pair set once, and later syncs refresh only the other
                    // fields.
                    var model = tempRealm.All<EtapaModel>().Where(et => et.CdMatricula == etapa.CdMatricula).Where(et => et.NrEtapa == etapa.NrEtapa).FirstOrDefault();
                    if (model == null)
                    {
                        model = new EtapaModel();
                        model.CdMatricula = etapa.CdMatricula;
                        model.NrEtapa = etapa.NrEtapa;
                    }
                    model.CdTurmaEtapa = etapa.CdTurmaEtapa;
                    model.DsEtapaAbreviado = etapa.DsEtapaAbreviado;
                    model.DsEtapaDescricao = etapa.DsEtapaDescricao;
                    model.SnEtapaAtual = etapa.SnEtapaAtual;
                    model.NrOrdenacao = etapa.NrOrdenacao;
                    model.SnAtivo = etapa.SnAtivo;

                    tempRealm.Add(model, update: false);
                }
            });
        }
    }
}
