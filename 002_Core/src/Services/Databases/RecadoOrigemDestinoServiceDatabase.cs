/*
 * Keeps local origin-destination rules in step with a server list and answers whether an active
 * rule allows a given pair of groups for a category and client. Sincronizar inserts or updates
 * each rule by CdOrigemDestino, and VerificarOrigemDestino queries the stored rules.
 */
using System.Linq;
using System.Threading.Tasks;
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;

namespace Core.Services.Databases
{
    public class RecadoOrigemDestinoServiceDatabase : IRecadoOrigemDestinoRepository
    {
        /// <summary>
        /// All rules are written in one asynchronous transaction on tempRealm, the instance the
        /// callback receives.
        /// </summary>
        public async Task Sincronizar(System.Collections.Generic.IList<RecadoOrigenDestino> recadoOrigensDestinos)
        {
            await
                RealmPlugin
                    .Instance
                    .GetRealm()
                    .WriteAsync(tempRealm =>
                    {
                        foreach (var recadoOrigemDestino in recadoOrigensDestinos)
                        {
                            // Looks the rule up by primary key. When it is absent, a new unmanaged
                            // object is built with only its key set, and the lines below fill in
                            // the rest.
                            var localRecadoOrigemDestino = tempRealm.Find<RecadoOrigemDestinoModel>(recadoOrigemDestino.CdOrigemDestino);

                            if (localRecadoOrigemDestino is null)
                            {
                                localRecadoOrigemDestino = new RecadoOrigemDestinoModel();
                                localRecadoOrigemDestino.CdOrigemDestino = recadoOrigemDestino.CdOrigemDestino;
                            }

                            // Client and category are resolved from the local realm, so a code
                            // that is not yet stored locally leaves the link null.
                            localRecadoOrigemDestino.ObjCliente = tempRealm.Find<ClienteModel>(recadoOrigemDestino.CdCliente);
                            localRecadoOrigemDestino.CdGrupoOrigem = recadoOrigemDestino.CdGrupoOrigem;
                            localRecadoOrigemDestino.CdGrupoDestino = recadoOrigemDestino.CdGrupoDestino;
                            localRecadoOrigemDestino.DsPapelOrigem = recadoOrigemDestino.DsPapelOrigem;
                            localRecadoOrigemDestino.DsPapelDestino = recadoOrigemDestino.DsPapelDestino;
                            localRecadoOrigemDestino.ObjRecadoCategoria = tempRealm.Find<RecadoCategoriaModel>(recadoOrigemDestino.CdCategoria);
                            localRecadoOrigemDestino.SnAtivo = recadoOrigemDestino.SnAtivo;

                            tempRealm.Add(localRecadoOrigemDestino, update: false);
                        }
                    });
        }

        /// <summary>
        /// True when at least one active rule matches both groups, the category and the client;
        /// inactive rules never match.
        /// </summary>
        public bool VerificarOrigemDestino(int cdGrupoOrigem, int cdGrupoDestino, RecadoCategoriaModel recadoCategoriaModel, ClienteModel clienteModel) =>
            RealmPlugin
                .Instance
                .GetRealm()
                .All<RecadoOrigemDestinoModel>()
                .Where(rod => rod.CdGrupoOrigem == cdGrupoOrigem)
                .Where(rod => rod.CdGrupoDestino == cdGrupoDestino)
                .Where(rod => rod.ObjRecadoCategoria == recadoCategoriaModel)
                .Where(rod => rod.ObjCliente == clienteModel)
                .Where(rod => rod.SnAtivo == true)
                .Any();
    }
}
