/*
 * Stores an origin–destination pairing as a Realm object keyed by an integer code, linking group
 * codes and role descriptions to a client and a message category, with an active flag.
 */
using Realms;

namespace Core.Models
{
    public class RecadoOrigemDestinoModel : RealmObject
    {
        [PrimaryKey]
        public int CdOrigemDestino { get; set; }
        public ClienteModel ObjCliente { get; set; }
        public int CdGrupoOrigem { get; set; }
        public int CdGrupoDestino { get; set; }
        public string DsPapelOrigem { get; set; }
        public string DsPapelDestino { get; set; }
        public RecadoCategoriaModel ObjRecadoCategoria { get; set; }
        public bool SnAtivo { get; set; }
    }
}
