/*
 * Date-range filter whose default runs from Get30DaysAgo to GetNext30Days around one DateTime.Now
 * read, so both bounds share the same base.
 */
using System;
using Core.Extensions;

namespace Core.DTOs
{
    public class FiltroTarefaPeriodoDTO : FiltroPeriodoDTO
    {
        public FiltroTarefaPeriodoDTO()
        {
            var now = DateTime.Now;
            DtInicio = now.Get30DaysAgo();
            DtFim = now.GetNext30Days();
        }

        public FiltroTarefaPeriodoDTO(DateTime dtInicio, DateTime dtFim)
        {
            DtInicio = dtInicio;
            DtFim = dtFim;
        }

        public override string ToString()
        {
            // Formats both bounds with the culture's short date.
            return $"Filtro de {DtInicio.Date.ToString("d")} à {DtFim.Date.ToString("d")}";
        }
    }
}
