/*
 * Builds a map from stage number to short stage label. Dictionary.Add throws ArgumentException if
 * two stages share a number.
 */
using Core.Models;
using System.Collections.Generic;

namespace Core.Extensions
{
    public static class EtapaExtension
    {
        public static Dictionary<int, string> ToUIComponent(this IList<EtapaModel> etapas)
        {
            Dictionary<int, string> retorno = new Dictionary<int, string>();
            foreach(EtapaModel etapaModel in etapas)
            {
                retorno.Add(etapaModel.NrEtapa, etapaModel.DsEtapaAbreviado);
            }
            return retorno;
        }
    }
}
