using Realms;
using System;

namespace Core.Models
{
    /// <summary>
    /// Realm-persisted chat message with sender and recipient codes, roles, text and flags.
    /// </summary>
    public class RecadoChatModel : RealmObject
    {
        /// <summary>
        /// The string code is the Realm primary key, so it must be unique among stored messages.
        /// </summary>
        [PrimaryKey]
        public string CdRecadoChat { get; set; }
        public int CdGrupoOrigemResposta { get; set; }
        public int CdGrupoDestinoResposta { get; set; }
        public int CdPessoaOrigemResposta { get; set; }
        public int CdPessoaDestinoResposta { get; set; }
        public RecadoOrigemDestinoModel ObjRecadoOrigemDestino { get; set; }
        public int CdGrupo { get; set; }
        public string DsPapelOrigem { get; set; }
        public string DsPapelDestino { get; set; }
        public string DsPessoa { get; set; }
        public DateTimeOffset DtRecado { get; set; }
        public string MeRecado { get; set; }
        public bool SnLido { get; set; }
        public bool SnAtivo { get; set; }
        public bool SnAnexo { get; set; }
        /// <summary>
        /// Ignored keeps this out of the Realm schema; each read converts the stored offset to
        /// device time, e.g. 12:00 UTC shows 09:00 at UTC-3.
        /// </summary>
        [Ignored]
        public DateTimeOffset DtRecadoLocal => DtRecado.ToLocalTime();
    }
}
