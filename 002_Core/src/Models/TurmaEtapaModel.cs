/*
 * Realm-persisted record linking to a TurmaModel, with two ordering numbers, five optional
 * timestamps and an active flag.
 */
using Realms;
using System;

namespace Core.Models
{
    public class TurmaEtapaModel : RealmObject
    {
        /// <summary>
        /// Realm enforces uniqueness here; adding a duplicate CdTurmaEtapa without update mode
        /// throws.
        /// </summary>
        [PrimaryKey]
        public int CdTurmaEtapa { get; set; }
        public TurmaModel ObjTurma { get; set; }
        public int NrEtapa { get; set; }
        public int NrOrdenacao { get; set; }
        public DateTimeOffset? DtInicio { get; set; }
        public DateTimeOffset? DtFim { get; set; }
        public DateTimeOffset? DtLiberacaoNp { get; set; }
        public DateTimeOffset? DtLiberacaoRe { get; set; }
        public DateTimeOffset? DtLiberacaoMp { get; set; }
        public bool SnAtivo { get; set; }
    }
}
