/*
 * Base date-range filter in which subclasses set the defaults; the offset properties are
 * recomputed from DtInicio and DtFim on every read.
 */
using System;
using Core.Extensions;

namespace Core.DTOs
{
    public abstract class FiltroPeriodoDTO
    {
        public DateTime DtInicio { get; set; }

        public DateTime DtFim { get; set; }

        public DateTimeOffset DtInicioOffset => DtInicio.ToLocalDateTimeOffset();

        public DateTimeOffset DtFimOffset => DtFim.ToLocalDateTimeOffset();

        public DateTimeOffset DtInicioOffsetFirstTime => DtInicioOffset.GetFirstTimeOfDate();

        public DateTimeOffset DtFimOffsetLastTime => DtFimOffset.GetLastTimeOfDate();

        /// <summary>
        /// Compares dates only, so equal days are valid whatever the times.
        /// </summary>
        public bool IsValid => DtInicio.Date <= DtFim.Date;

        public bool IsInvalid => !IsValid;
    }
}
