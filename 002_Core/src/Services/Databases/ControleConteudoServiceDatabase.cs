/*
 * Tracks content receipt and read records that are waiting to be sent to the server.
 * CarregarDadosEnvio copies the pending records into API DTOs, and Sincronizar updates the status
 * of the records its argument lists. Together they form the send cycle, and the shared status
 * field decides which records go out.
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
    public class ControleConteudoServiceDatabase : IControleConteudoRepository
    {
        public IList<ControleConteudo> CarregarDadosEnvio()
        {
            var controleConteudos = new List<ControleConteudo>();

            // Pending records are returned in ascending DtControle order. ToList runs the query
            // before the copy below.
            var controleConteudosParaSincronizar = RealmPlugin.Instance.GetRealm()
                .All<ControleConteudoModel>()
                .Where(cc => cc.CdStatusSincronizacao == (int)ControleConteudoEnum.StatusSincronizacao.AguardandoEnvio)
                .OrderBy(cc => cc.DtControle)
                .ToList();

            // Copying into plain DTOs means the returned list holds no live Realm objects.
            foreach (var controleConteudo in controleConteudosParaSincronizar)
                controleConteudos.Add(new ControleConteudo
                {
                    Id = controleConteudo.Id,
                    CdConteudo = controleConteudo.CdConteudo,
                    CdChave = controleConteudo.CdChave,
                    CdResponsavel = controleConteudo.CdResponsavel,
                    CdAluno = controleConteudo.CdAluno,
                    CdCliente = controleConteudo.CdCliente,
                    DtRecebido = controleConteudo.DtRecebido,
                    DtLido = controleConteudo.DtLido
                });

            return controleConteudos;
        }

        public async Task Sincronizar(IList<ControleConteudoSincronizado> controleConteudosSincronizados)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                foreach(var controleConteudo in controleConteudosSincronizados)
                {
                    // Ids that are not stored locally are skipped. Each record that is found gets
                    // status 2 within the same write transaction.
                    var controleConteudoModelExistente = tempRealm.Find<ControleConteudoModel>(controleConteudo.Id);

                    if (controleConteudoModelExistente != null)
                    {
                        controleConteudoModelExistente.CdStatusSincronizacao = 2;
                        tempRealm.Add(controleConteudoModelExistente);
                    }
                }
            });
        }
    }
}
