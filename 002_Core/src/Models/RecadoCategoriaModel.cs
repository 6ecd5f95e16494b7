/*
 * Realm-stored category record linked to a ClienteModel.
 */
using Realms;

namespace Core.Models
{
    public class RecadoCategoriaModel : RealmObject
    {
        /// <summary>
        /// Realm rejects adding a second object with an existing CdCategoria unless the add is an
        /// update.
        /// </summary>
        [PrimaryKey]
        public int CdCategoria { get; set; }
        public int CdCategoriaOrigem { get; set; }
        public ClienteModel ObjCliente { get; set; }
        public string DsCategoria { get; set; }
        public string DsChave { get; set; }
        public bool SnAtivo { get; set; }
    }
}
