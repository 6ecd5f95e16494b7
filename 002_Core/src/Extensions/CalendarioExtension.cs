/*
 * Prepares calendar entries for display. Entries are sorted by start time and grouped under a
 * month-and-year label, and each entry shows either an all-day text or a start–end time range.
 */
using Core.Models;
using Humanizer;
using System.Collections.Generic;
using System.Linq;

namespace Core.Extensions
{
    public static class CalendarioExtension
    {
        public static IEnumerable<CalendarioAgrupadoModel> AgruparPorData(this IEnumerable<CalendarioModel> calendarios)
        {
            // Sorting before grouping keeps the groups chronological, because GroupBy emits groups
            // in first-seen order. The query is deferred, so it runs each time it is enumerated.
            return calendarios.OrderBy(c => c.DataInicio)
                .GroupBy(c => GetNomeCurto(c))
                .Select(grupoCalendario => new CalendarioAgrupadoModel(grupoCalendario.Key, grupoCalendario));
        }

        public static string GetNomeCurto(this CalendarioModel calendario)
        {
            // "y" is the current culture's year-month pattern, so entries from the same month of
            // different years land in different groups.
            return calendario.DataInicio.ToString("y");
        }

        public static string GetDisplayTime(this CalendarioModel calendario)
        {
            // Both times use the culture's short time pattern and are joined by an en dash.
            return calendario.TodoDia
                ? "Todo dia"
                : calendario.DataInicio.ToString("t") + "–" + calendario.DataFim.ToString("t");
        }
    }
}
