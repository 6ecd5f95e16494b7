/*
 * Realm-stored global setting keyed by CdParametro; it names the client app as a plain string
 * rather than as a linked object.
 */
using Realms;

namespace Core.Models
{
    public class ParametroModel : RealmObject
    {
        [PrimaryKey]
        public int CdParametro { get; set; }

        public string DsChave { get; set; }

        public string DsValor { get; set; }

        public string DsClienteApp { get; set; }

        public bool SnAtivo { get; set; }
    }
}
