/*
 * Declares a Realm-persisted record keyed by CdCantinaSaldo, with two integer identifiers, an
 * active flag and one string field.
 */
using Realms;

namespace Core.Models
{
    public class CantinaSaldoModel : RealmObject
    {
        [PrimaryKey]
        public int CdCantinaSaldo { get; set; }
        public int CdPessoa { get; set; }
        public int CdCliente { get; set; }
        public bool SnAtivo { get; set; }
        public string DsSaldo { get; set; }
    }
}
