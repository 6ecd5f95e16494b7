/*
 * Stores canteen balance rows in the local Realm database: Sincronizar upserts API rows keyed by
 * CdCantinaSaldo, and CarregarSaldo returns the balance text of a person's active row.
 */
using System.Collections.Generic;
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Realms;
using System.Linq;
using System.Threading.Tasks;

namespace Core.Services.Databases
{
    public class CantinaSaldoServiceDatabase : ICantinaSaldoRepository
    {
        public string CarregarSaldo(int cdPessoa)
        {
            // Only rows with SnAtivo true count. If a person has several active rows, the first
            // one the query yields wins.
            var cantinaSaldoModel = RealmPlugin.Instance.GetRealm()
                                                          .All<CantinaSaldoModel>()
                                                          .Where(cs => cs.CdPessoa == cdPessoa)
                                                          .Where(cs => cs.SnAtivo == true)
                                                          .FirstOrDefault();
            if (cantinaSaldoModel == null) 
            {
                // Null, not an empty string, tells the caller that the person has no active
                // balance.
                return null;
            }
            return cantinaSaldoModel.DsSaldo;
        }

        public async Task Sincronizar(IList<CantinaSaldo> cantinaSaldos)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                foreach (var cantinaSaldo in cantinaSaldos)
                {
                    // Looking the row up by primary key first makes a repeated sync update the
                    // stored row instead of adding a second one. A new key gets a fresh unmanaged
                    // object.
                    var cantinaSaldoModel = tempRealm.Find<CantinaSaldoModel>(cantinaSaldo.CdCantinaSaldo) ??
                          new CantinaSaldoModel { CdCantinaSaldo = cantinaSaldo.CdCantinaSaldo };

                    cantinaSaldoModel.CdPessoa = cantinaSaldo.CdPessoa;
                    cantinaSaldoModel.CdCliente = cantinaSaldo.CdCliente;
                    cantinaSaldoModel.SnAtivo = cantinaSaldo.SnAtivo;
                    cantinaSaldoModel.DsSaldo = cantinaSaldo.DsSaldo;

                    tempRealm.Add(cantinaSaldoModel);
                }
            });
        }
    }
}
