/*
 * Realm-persisted record like AulaModel, except that it refers to its person through a PessoaModel
 * object rather than an integer code.
 */
using System;
using Realms;

namespace Core.Models
{
    public class AvaliacaoInstitucionalModel : RealmObject
    {
        public int CdAvaliacao { get; set; }
        /// <summary>
        /// Realm stores this reference as a link to another stored object, and it may be null.
        /// </summary>
        public PessoaModel ObjPessoa { get; set; }
        public int CdTurmaEtapa { get; set; }
        public int CdTurma { get; set; }
        public int CdDisciplina { get; set; }
        public string DsLink { get; set; }
        public string DsAvaliacao { get; set; }
        public DateTimeOffset DtInicio { get; set; }
        public DateTimeOffset DtFim { get; set; }
        public int? NrStatus { get; set; }
        public string DsStatus { get; set; }
        public bool SnAtivo { get; set; }
        /// <summary>
        /// Nullable here, unlike DtRecebido in AulaModel.
        /// </summary>
        public DateTimeOffset? DtRecebido { get; set; }
        public DateTimeOffset? DtLido { get; set; }
        public bool SnLido { get; set; }
    }
}
