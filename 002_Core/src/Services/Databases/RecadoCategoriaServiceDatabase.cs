/*
 * Merges server message categories into local RecadoCategoriaModel rows in one asynchronous write,
 * matching each category by its CdCategoria key and creating it when absent.
 */
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Services.Databases
{
    public class RecadoCategoriaServiceDatabase : IRecadoCategoriaRepository
    {
        public async Task Sincronizar(IList<RecadoCategoria> recadoCategorias)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                foreach (RecadoCategoria recadoCategoria in recadoCategorias)
                {
                    // Find looks the category up by primary key and returns null when it is not
                    // stored yet.
                    var recadoCategoriaExists = tempRealm.Find<RecadoCategoriaModel>(recadoCategoria.CdCategoria);

                    if (recadoCategoriaExists == null)
                    {
                        recadoCategoriaExists = new RecadoCategoriaModel
                        {
                            CdCategoria = recadoCategoria.CdCategoria
                        };
                    }

                    // The client link resolves only when that ClienteModel is already stored
                    // locally; otherwise it is set to null.
                    recadoCategoriaExists.ObjCliente = tempRealm.Find<ClienteModel>(recadoCategoria.CdCliente);
                    recadoCategoriaExists.CdCategoriaOrigem = recadoCategoria.CdCategoriaOrigem;
                    recadoCategoriaExists.DsCategoria = recadoCategoria.DsCategoria;
                    recadoCategoriaExists.DsChave = recadoCategoria.DsChave;
                    // Categories are never deleted here, and their SnAtivo simply mirrors the
                    // server.
                    recadoCategoriaExists.SnAtivo = recadoCategoria.SnAtivo;
                    tempRealm.Add(recadoCategoriaExists, update: false);
                }
            });
        }
    }
}
