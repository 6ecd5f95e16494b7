/*
 * Plain mutable holder of six properties, three strings, a DateTimeOffset, a bool and an int
 * NrTipo, with no behavior.
 */
using System;

namespace Core.DTOs
{
    public class RecadoChatDTO
    {
        public string DsPessoa { get; set; }
        public string DsGrupo { get; set; }
        public string DsRecado { get; set; }
        public DateTimeOffset DtRecado { get; set; }
        public bool SnLido { get; set; }
        public int NrTipo { get; set; }
    }
}
