/*
 * A Realm-persisted record keyed by CdMensalidade that links to one PessoaModel. It holds an
 * amount, a due date, text fields and several flags.
 */
using System;
using Realms;

namespace Core.Models
{
    public class MensalidadeModel : RealmObject
    {
        #region Realm
        /// <summary>
        /// Must be unique among MensalidadeModel rows; an Add with an existing key fails unless it
        /// is an update, which replaces the stored row.
        /// </summary>
        [PrimaryKey]
        public int CdMensalidade { get; set; }
        /// <summary>
        /// A to-one link that may be null; deleting the linked PessoaModel sets it to null.
        /// </summary>
        public PessoaModel ObjPessoa { get; set; }
        public string DsSituacao { get; set; }
        public int NrParcela { get; set; }
        /// <summary>
        /// Stored as binary floating point, so a value such as 0.1 is not exact.
        /// </summary>
        public double VlMensalidade { get; set; }
        public DateTimeOffset DtVencimento { get; set; }
        public string DsCodigoBarra { get; set; }
        public string DsDescricao { get; set; }
        public DateTimeOffset DtRecebido { get; set; }
        public DateTimeOffset? DtLido { get; set; }
        public bool SnDescontoCondicional { get; set; }
        public bool SnLido { get; set; }
        public bool SnAtivo { get; set; }
        public string DsInstrucao { get; set; }
        public string DsSituacaoMensalidade { get; set; }
        /// <summary>
        /// Independent of both situation strings; nothing here ties them together.
        /// </summary>
        public bool SnPago { get; set; }
        public string DsLinkPix { get; set; }
        #endregion
    }
}
