/*
 * Realm-stored setting for one client, linked through ObjCliente; no primary key is declared, so
 * Realm does not enforce uniqueness.
 */
using Realms;

namespace Core.Models
{
    public class ParametroClienteModel : RealmObject
    {
        public ClienteModel ObjCliente { get; set; }

        public int CdParametro { get; set; }

        public string DsChave { get; set; }

        public string DsTipo { get; set; }

        public string DsValor { get; set; }

        public bool SnAtivo { get; set; }
    }
}
