/*
 * Keeps app parameters from the server in the local Realm and uses two of them to tell whether
 * this app version is out of date. VerificarVersaoApp gets both parameter keys from
 * IChaveParametro and compares each stored value with the fixed version 3.91.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.DTOs.Api;
using Core.Enums;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;

namespace Core.Services.Databases
{
    public class ParametroAppServiceDatabase : IParametroAppRepository
    {
        private readonly IChaveParametro _chaveParametroService;

        public ParametroAppServiceDatabase(IChaveParametro chaveParametroService)
        {
            _chaveParametroService = chaveParametroService;
        }

        /// <summary>
        /// Returns the first active parameter that matches both the key and the client-app name, or
        /// null. The results are loaded into a list before FirstOrDefault is taken.
        /// </summary>
        public ParametroModel CarregarPorChave(string dsChave, string dsClienteApp)
        {
            return RealmPlugin.Instance.GetRealm()
                                      .All<ParametroModel>()
                                      .Where(p => p.DsChave == dsChave)
                                      .Where(p => p.DsClienteApp == dsClienteApp)
                                      .Where(p => p.SnAtivo == true)
                                      .ToList()
                                      .FirstOrDefault();
        }

        /// <summary>
        /// Upserts by primary key in one asynchronous write. A stored parameter is updated in
        /// place; otherwise one is created with CdParametro set from CdParametroApp. Parameters
        /// missing from the input stay stored.
        /// </summary>
        public async Task Sincronizar(IList<ParametroApp> parametros)
        {
            await RealmPlugin.Instance.GetRealm().WriteAsync(tempRealm =>
            {
                foreach (var parametro in parametros)
                {
                    var parametroModel = tempRealm.Find<ParametroModel>(parametro.CdParametroApp);
                    if (parametroModel == null)
                    {
                        parametroModel = new ParametroModel
                        {
                            CdParametro = parametro.CdParametroApp,
                        };
                    }

                    parametroModel.DsChave = parametro.DsChave;
                    parametroModel.DsValor = parametro.DsValor;
                    parametroModel.DsClienteApp = parametro.DsClienteApp;
                    parametroModel.SnAtivo = parametro.SnAtivo;
                    tempRealm.Add(parametroModel, update: false);
                }
            });
        }

        /// <summary>
        /// The minimum version is checked first, so an obsolete result wins over a new-version
        /// notice. When neither parameter is newer or neither is stored, the result is Atualizado.
        /// </summary>
        public VersaoAppEnum VerificarVersaoApp()
        {
            var dsChaveVersaoMinima = _chaveParametroService.GetVersaoMinima();
            var paramVersacaoMinima = CarregarPorChave(dsChaveVersaoMinima, "Talvaren");

            if (paramVersacaoMinima != null)
            {
                // The comparison is numeric per part after the "v": "v3.100" is newer than "v3.91".
                // A value that is not a version is not seen as newer.
                if(System.Version.TryParse(paramVersacaoMinima.DsValor?.TrimStart('v', 'V'), out var versaoMinima) && versaoMinima > new System.Version(3, 91))
                {
                    return VersaoAppEnum.VersaoObsoleta;
                }
            }

            var dsChaveUltimaVersao = _chaveParametroService.GetUltimaVersao();
            var paramUltimaVersao = CarregarPorChave(dsChaveUltimaVersao, "Talvaren");
            
            if (paramUltimaVersao != null)
            {
                // Example: a latest version of "v3.95" gives NovaVersaoDisponivel. A three-part
                // value such as "3.91.0" also counts as newer, because System.Version ranks a
                // defined build above the undefined build of 3.91.
                if (System.Version.TryParse(paramUltimaVersao.DsValor?.TrimStart('v', 'V'), out var ultimaVersao) && ultimaVersao > new System.Version(3, 91))
                {
                    return VersaoAppEnum.NovaVersaoDisponivel;
                }
            }

            return VersaoAppEnum.Atualizado;
        }
    }
}
