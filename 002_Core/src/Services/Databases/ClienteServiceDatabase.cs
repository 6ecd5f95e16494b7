/*
 * Caches client records from the API in the local Realm database, upserting them by CdCliente and
 * reading one back by that key.
 */
using System.Collections.Generic;
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using System;
using System.Threading.Tasks;
using Api = Core.DTOs.Api;

namespace Core.Services.Databases
{
    public class ClienteServiceDatabase : IClienteRepository
    {
        public ClienteModel CarregarPorId(int id)
        {
            // Returns null when no client with this key has been synced.
            return RealmPlugin.Instance.GetRealm().Find<ClienteModel>(id);
        }

        public async Task Sincronizar(IList<Api.Cliente> clientes)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                foreach (Api.Cliente cliente in clientes)
                {
                    // An existing record is updated in place; otherwise a new one is created with
                    // the key, and the Add below inserts it. If the list repeats a key, the record
                    // ends up with the last entry's values.
                    var clienteModel = tempRealm.Find<ClienteModel>(cliente.CdCliente) ??
                          new ClienteModel { CdCliente = cliente.CdCliente };

                    clienteModel.DsCliente = cliente.DsCliente;
                    clienteModel.DsTemaChave = cliente.DsTemaChave;
                    clienteModel.SnAtivo = cliente.SnAtivo;
                    clienteModel.DsAnoSemestreAtual = cliente.DsAnoSemestreAtual;
                    clienteModel.DsAnoSemestreBloqueio = cliente.DsAnoSemestreBloqueio;
                    clienteModel.DsAnoSemestreMinimo = cliente.DsAnoSemestreMinimo;

                    tempRealm.Add(clienteModel);
                }
            });
        }


    }
}
