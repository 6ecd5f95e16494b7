/*
 * Date-range filter whose default range is the current month, taken from a single DateTime.Now
 * read so both bounds share one instant.
 */
using System;
using Core.Extensions;

namespace Core.DTOs
{
    public class FiltroCantinaPeriodoDTO : FiltroPeriodoDTO
    {
        public FiltroCantinaPeriodoDTO()
        {
            var now = DateTime.Now;
            DtInicio = now.GetFirstDateOfMonth();
            DtFim = now.GetLastDateOfMonth();
        }

        public FiltroCantinaPeriodoDTO(DateTime dtInicio, DateTime dtFim)
        {
            DtInicio = dtInicio;
            DtFim = dtFim;
        }

        public override string ToString()
        {
            // The "d" pattern follows the current culture's short date.
            return $"Extrato de {DtInicio.Date.ToString("d")} à {DtFim.Date.ToString("d")}";
        }
    }
}
