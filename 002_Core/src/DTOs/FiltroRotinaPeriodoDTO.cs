/*
 * Date-range filter that by default ends now and starts at Get30DaysAgo, both from the same
 * DateTime.Now read.
 */
using System;
using Core.Extensions;

namespace Core.DTOs
{
    public class FiltroRotinaPeriodoDTO : FiltroPeriodoDTO
    {
        public FiltroRotinaPeriodoDTO()
        {
            var now = DateTime.Now;
            DtInicio = now.Get30DaysAgo();
            DtFim = now;
        }

        public FiltroRotinaPeriodoDTO(DateTime dtInicio, DateTime dtFim)
        {
            DtInicio = dtInicio;
            DtFim = dtFim;
        }

        public override string ToString()
        {
            // Date-only text in the culture's short-date format; times are not shown.
            return $"Filtro de {DtInicio.Date.ToString("d")} à {DtFim.Date.ToString("d")}";
        }
    }
}
