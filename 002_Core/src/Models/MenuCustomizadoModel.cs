/*
 * Realm-persisted object of plain properties: three ints, one string and two bool flags, with no
 * methods, object links or primary key.
 */
using Realms;

namespace Core.Models
{
    public class MenuCustomizadoModel : RealmObject
    {
        #region Propriedade

        public int CdAppPerfilMenuCustomizado { get; set; }

        public int CdTurma { get; set; }

        public string DsMenu { get; set; }

        public int TpPapel { get; set; }

        public bool SnAbrirLinkDentroApp { get; set; }

        public bool SnAtivo { get; set; }

        #endregion

    }
}
