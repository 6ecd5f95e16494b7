/*
 * Realm-stored record linking a PessoaModel object to CdPessoa, a device identifier string and a
 * flag.
 */
using Realms;

namespace Core.Models
{
    public class PessoaTokenModel : RealmObject
    {
        public PessoaModel ObjPessoa { get; set; }
        public int CdPessoa { get; set; }
        public string DsIdDispositivo { get; set; }
        public bool SnNotificacao { get; set; }
    }
}
