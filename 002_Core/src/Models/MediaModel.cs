/*
 * A Realm-persisted record of integer keys, an optional numeric value, text fields, optional
 * timestamps and two flags. It declares no primary key, so each Add stores a new row, identical
 * rows can coexist, and lookups must filter on the integer fields.
 */
using System;
using Realms;

namespace Core.Models
{
    public class MediaModel : RealmObject
    {
        #region Realm
        public int CdTurmaEtapa { get; set; }
        public int NrEtapa { get; set; }
        public int CdDisciplina { get; set; }
        public int CdMatricula { get; set; }
        public int CdPessoa { get; set; }
        public int CdResponsavel { get; set; }
        public int CdCliente { get; set; }
        public int CdFichaIndividualMedia { get; set; }
        public int CdFichaIndividual { get; set; }
        /// <summary>
        /// Nullable, so a missing value stays distinct from a stored 0.0.
        /// </summary>
        public double? VlNota { get; set; }
        public string DsDescricao { get; set; }
        public string DsTitulo { get; set; }
        public int NrOrdem { get; set; }
        /// <summary>
        /// These four timestamps stay null until assigned.
        /// </summary>
        public DateTimeOffset? DtLiberacaoNp { get; set; }
        public DateTimeOffset? DtLiberacaoRe { get; set; }
        public DateTimeOffset? DtLiberacaoMp { get; set; }
        public DateTimeOffset? DtLiberacaoExameFinal { get; set; }
        public string DsCampo { get; set; }
        /// <summary>
        /// Not nullable, so an unset value persists as default(DateTimeOffset) rather than null.
        /// </summary>
        public DateTimeOffset DtRecebido { get; set; }
        public DateTimeOffset? DtLido { get; set; }
        public bool SnAtivo { get; set; }
        /// <summary>
        /// Kept apart from DtLido; nothing here keeps the two consistent.
        /// </summary>
        public bool SnLido { get; set; }
        #endregion
    }
}
