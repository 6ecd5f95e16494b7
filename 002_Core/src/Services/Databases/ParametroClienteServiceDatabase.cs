/*
 * Reads and writes per-client parameter rows in the local Realm database. Lookups by key return
 * only active rows for the given client, and CarregarValorPorChave builds on that lookup to return
 * a required value or throw. Sincronizar upserts server parameters in one write transaction and
 * attaches each to a client already stored locally, so clients must be synchronized before their
 * parameters.
 */
using System;
using Core.Constants;
using Core.DTOs.Api;
using Core.Exceptions;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Core.Services.Databases
{
    public class ParametroClienteServiceDatabase : IParametroClienteRepository
    {
        /// <summary>
        /// Returns the first active row whose key and client both match, or null; an inactive row
        /// with the key counts as absent.
        /// </summary>
        public ParametroClienteModel CarregarPorChave(string dsChave, ClienteModel clienteModel)
        {
            return RealmPlugin.Instance.GetRealm().All<ParametroClienteModel>()
                                                  .Where(pc => pc.DsChave == dsChave)
                                                  .Where(pc => pc.ObjCliente == clienteModel)
                                                  .Where(pc => pc.SnAtivo == true)
                                                  .FirstOrDefault();
        }

        /// <summary>
        /// Returns every row of the client, inactive ones included, loaded into a list.
        /// </summary>
        public IList<ParametroClienteModel> CarregarPorCliente(ClienteModel clienteModel)
        {
            return RealmPlugin.Instance.GetRealm().All<ParametroClienteModel>()
                                                  .Where(pc => pc.ObjCliente == clienteModel)
                                                  .ToList();
        }

        /// <summary>
        /// Throws MobileException, with the key placed in the message, both when no active row
        /// exists for the key and when the row's value is null; otherwise the stored value is
        /// returned as is.
        /// </summary>
        public string CarregarValorPorChave(string dsChave, ClienteModel clienteModel)
        {
            ParametroClienteModel parametroCliente = CarregarPorChave(dsChave, clienteModel);

            if (parametroCliente == null)
            {
                throw new MobileException(string.Format(ExceptionConstant.ImpossivelCarregarInformacoesParametro, dsChave));
            }

            if (parametroCliente.DsValor == null)
            {
                throw new MobileException(string.Format(ExceptionConstant.ImpossivelCarregarInformacoesParametro, dsChave));
            }

            return parametroCliente.DsValor;
        }

        public async Task Sincronizar(IList<ParametroCliente> parametros)
        {
            Realms.Realm realm = RealmPlugin.Instance.GetRealm();

            await realm.WriteAsync(tempRealm =>
            {
                foreach (ParametroCliente parametro in parametros)
                {
                    // A parameter whose CdCliente has no stored client is skipped without error,
                    // since the row needs a client object to link to.
                    ClienteModel clienteModel = tempRealm.Find<ClienteModel>(parametro.CdCliente);

                    if (clienteModel != null)
                    {
                        // An existing row is matched by CdParametro within the client, so the same
                        // parameter code under another client is a separate row.
                        ParametroClienteModel parametroCliente = tempRealm.All<ParametroClienteModel>()
                                                                          .Where(pc => pc.CdParametro == parametro.CdParametro)
                                                                          .Where(pc => pc.ObjCliente == clienteModel)
                                                                          .FirstOrDefault();

                        if (parametroCliente == null)
                        {
                            // CdParametro and the client link are set only here, on creation;
                            // later syncs overwrite just the key, type, value and active flag.
                            parametroCliente = new ParametroClienteModel
                            {
                                CdParametro = parametro.CdParametro,
                                ObjCliente = clienteModel
                            };
                        }

                        parametroCliente.DsChave = parametro.DsChave;
                        parametroCliente.DsTipo = parametro.DsTipo;
                        parametroCliente.DsValor = parametro.DsValor;
                        parametroCliente.SnAtivo = parametro.SnAtivo;

                        // Inserts a new row; a row found by the query is already stored, and the
                        // assignments above are written to it in place.
                        tempRealm.Add(parametroCliente, false);
                    }
                }
            });
        }
    }
}
