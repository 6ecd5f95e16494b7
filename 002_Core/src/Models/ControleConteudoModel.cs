/*
 * Declares a Realm-persisted record keyed by a string Id, holding integer identifiers, a status
 * code and three timestamps, two of them nullable.
 */
using Realms;
using System;

namespace Core.Models
{
    public class ControleConteudoModel : RealmObject
    {
        [PrimaryKey]
        public string Id { get; set; }
        public int CdChave { get; set; }
        public int CdConteudo { get; set; }
        public int CdResponsavel { get; set; }
        public int CdAluno { get; set; }
        public int CdCliente { get; set; }
        /// <summary>
        /// Nullable, so each can stay unset while DtControle always holds a value.
        /// </summary>
        public DateTimeOffset? DtRecebido { get; set; }
        public DateTimeOffset? DtLido { get; set; }
        public DateTimeOffset DtControle { get; set; }
        public int CdStatusSincronizacao { get; set; }
    }
}
