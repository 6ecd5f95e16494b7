/*
 * Groups messages under chat-style day labels. Messages are sorted by local send time and grouped
 * by the ToChat label, such as "Hoje", "Ontem", a weekday or a date.
 */
using Core.Models;
using Humanizer;
using System.Collections.Generic;
using System.Linq;

namespace Core.Extensions
{
    public static class RecadoExtension
    {
        public static IEnumerable<GrupoRecadoModel> AgruparPorData(this IEnumerable<RecadoMensagemModel> recados)
        {
            // The query is deferred, so labels are computed from the current time on each
            // enumeration.
            return recados.OrderBy(r => r.DtRecadoLocal)
                .GroupBy(r => GetNomeCurto(r))
                .Select(grupoRecado => new GrupoRecadoModel(grupoRecado.Key, grupoRecado));
        }

        public static string GetNomeCurto(this RecadoMensagemModel recado)
        {
            return recado.DtRecadoLocal.ToChat();
        }
    }
}
