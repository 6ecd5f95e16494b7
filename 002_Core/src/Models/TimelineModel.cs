/*
 * Realm-persisted record with one required and four nullable integer codes, text fields, a
 * timestamp, a type number and two flags.
 */
using Realms;
using System;

namespace Core.Models
{
    public class TimelineModel : RealmObject
    {
        public int CdRecurso { get; set; }
        public int? CdTurma { get; set; }
        public int? CdDisciplina { get; set; }
        public int? CdCliente { get; set; }
        public int? CdPessoa { get; set; }
        public string DsTituloTelaDetalhe { get; set; }
        public string DsTitulo { get; set; }
        public string DsDescricao { get; set; }
        public DateTimeOffset DtTimeline { get; set; }
        public int NrTipo { get; set; }
        public bool SnAtivo { get; set; }
        public bool SnLido { get; set; }

        /// <summary>
        /// Ignored keeps this property out of the Realm schema; each read converts DtTimeline to
        /// local time.
        /// </summary>
        [Ignored]
        public DateTimeOffset DtTimelineLocal => DtTimeline.ToLocalTime();
    }
}
