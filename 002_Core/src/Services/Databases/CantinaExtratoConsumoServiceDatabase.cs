/*
 * Stores the canteen consumption statement in the local Realm database. CarregarExtrato reads one
 * person's active entries within a period, and Sincronizar upserts entries received from the
 * server, keyed by CdCantinaExtratoConsumo.
 */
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
    /// <summary>
    /// Classe responsável por realizar o gerenciamento do extrato de cantina do aplicativo.
    /// </summary>
    public class CantinaExtratoConsumoServiceDatabase : ICantinaExtratoConsumoRepository
    {
        public CantinaExtratoConsumoServiceDatabase()
        {
        }

        /// <summary>
        /// Keeps active entries whose DtOperacao lies between the filter's start and end bounds,
        /// both inclusive, newest first. filtroPeriodo must not be null, because its bounds are
        /// read inside the query.
        /// </summary>
        public IList<CantinaExtratoConsumoModel> CarregarExtrato(int cdPessoa, FiltroCantinaPeriodoDTO filtroPeriodo)
        {
            return RealmPlugin.Instance.GetRealm().All<CantinaExtratoConsumoModel>()
                   .Where(cec => cec.CdPessoa == cdPessoa)
                   .Where(cec => cec.SnAtivo == true)
                   .Where(cec => cec.DtOperacao >= filtroPeriodo.DtInicioOffsetFirstTime)
                   .Where(cec => cec.DtOperacao <= filtroPeriodo.DtFimOffsetLastTime)
                   .OrderByDescending(cec => cec.DtOperacao)
                   .ToList();
        }

        /// <summary>
        /// Merges every received entry in one asynchronous write. Entries missing from the list
        /// stay as stored, and removal arrives only through SnAtivo.
        /// </summary>
        public async Task Sincronizar(IList<CantinaExtratoConsumo> cantinaExtratosConsumo)
        {
            var temp = RealmPlugin.Instance.GetRealm();
            await temp.WriteAsync((tempRealm) =>
             {
                 foreach (var cantinaExtratoConsumo in cantinaExtratosConsumo)
                 {
                     // Find uses the primary key, so an existing entry is updated in place;
                     // otherwise a new one is created with only its key set.
                     var modelCantinaExtratoConsumo = tempRealm.Find<CantinaExtratoConsumoModel>(cantinaExtratoConsumo.CdCantinaExtratoConsumo);
                     if (modelCantinaExtratoConsumo == null)
                     {
                         modelCantinaExtratoConsumo = new CantinaExtratoConsumoModel();
                         modelCantinaExtratoConsumo.CdCantinaExtratoConsumo = cantinaExtratoConsumo.CdCantinaExtratoConsumo;
                     }

                     // Every other field is overwritten from the server on each sync.
                     modelCantinaExtratoConsumo.CdPessoa = cantinaExtratoConsumo.CdPessoa;
                     modelCantinaExtratoConsumo.CdCliente = cantinaExtratoConsumo.CdCliente;
                     modelCantinaExtratoConsumo.SnAtivo = cantinaExtratoConsumo.SnAtivo;

                     modelCantinaExtratoConsumo.DsProduto = cantinaExtratoConsumo.DsProduto;
                     modelCantinaExtratoConsumo.DtOperacao = cantinaExtratoConsumo.DtOperacao;
                     modelCantinaExtratoConsumo.NrQuantidade = cantinaExtratoConsumo.NrQuantidade;
                     modelCantinaExtratoConsumo.DsFormaPagamento = cantinaExtratoConsumo.DsFormaPagamento;
                     modelCantinaExtratoConsumo.DsTotal = cantinaExtratoConsumo.DsTotal;

                     tempRealm.Add(modelCantinaExtratoConsumo);
                 }
             });
        }
    }
}
