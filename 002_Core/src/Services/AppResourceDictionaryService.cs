/*
 * Reads and writes entries in the running Xamarin.Forms application's resource dictionary. Get and
 * Set catch and track every error, and do nothing, or return null, when no application resources
 * exist. A client parameter is copied in only when its DsChave equals the value of one of the
 * const strings on this class, which the constructor finds by reflection. Adding a const therefore
 * adds an accepted key. UpdateAll limits the copy to one client, while SetAll copies every entry
 * it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Core.DTOs.Api;
using Core.Interfaces;
using Core.Models;
using Core.Plugins;
using Xamarin.Forms;

namespace Core.Services
{    
    public class AppResourceDictionaryService : IAppResourceDictionary
    {
        public const string ParamCasasDecimaisNotas = "ParamCasasDecimaisNotas";
        public const string ParamTextoBoasVindas = "ParamTextoBoasVindas";
        public const string ParamLinkImagemBoasVindas = "ParamLinkImagemBoasVindas";

        /// <summary>
        /// A deferred LINQ query, so the static-literal filter runs again on each CheckParameter
        /// call. It matches only const fields, which here are the three keys above.
        /// </summary>
        IEnumerable<FieldInfo> _constantes;

        public AppResourceDictionaryService()
        {
            try
            {
                _constantes = typeof(AppResourceDictionaryService)
                                .GetRuntimeFields()
                                .Where(x => x.IsStatic && x.IsLiteral);
            }
            catch (Exception e)
            {
                AnalyticsPlugin.Instance.TrackError(e);
            }
        }

        public object Get(string nome)
        {
            try
            {
                if (Application.Current?.Resources == null)
                {
                    return null;
                }

                // Any exception from the lookup is tracked and turned into a null result.
                return Application.Current.Resources[nome];
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
                
                return null;
            }
        }

        public void Set(string nome, object valor)
        {
            try
            {
                if (Application.Current?.Resources == null)
                {
                    return;
                }

                // TryGetValue leaves resource null when the key is absent.
                Application.Current.Resources.TryGetValue(nome, out var resource);

                // == on object compares references, so an equal string from a different instance
                // still counts as a change and is written.
                if (resource == valor)
                {
                    return;
                }

                Application.Current.Resources[nome] = valor;
            }
            catch (Exception ex)
            {
                AnalyticsPlugin.Instance.TrackError(ex);
            }
        }

        public void UpdateAll(ClienteModel clienteModel, IList<ParametroCliente> parametrosCliente)
        {
            // With clienteModel.CdCliente 3, a parameter of client 4 is skipped even when its key
            // is accepted.
            foreach (var param in parametrosCliente.Where(pc => pc.CdCliente == clienteModel.CdCliente).ToList())
            {
                if (CheckParameter(param.DsChave))
                {
                    Set(param.DsChave, param.DsValor);
                }
            }
        }

        public void SetAll(IList<ParametroClienteModel> parametrosCliente)
        {
            foreach (var param in parametrosCliente)
            {
                if (CheckParameter(param.DsChave))
                {
                    Set(param.DsChave, param.DsValor);
                }
            }
        }

        bool CheckParameter(string nome)
        {
            // The comparison is ordinal and case-sensitive: "ParamTextoBoasVindas" matches, but
            // "paramtextoboasvindas" does not.
            return _constantes.Any(c => nome.Equals(c.GetValue(null)));
        }
    }
}
