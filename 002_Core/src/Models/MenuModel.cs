/*
 * Realm-persisted object with no methods, only properties: ints, strings, two flags and one link
 * to a TurmaModel.
 */
using Realms;

namespace Core.Models
{
    public class MenuModel : RealmObject
    {
        #region Propriedades

        public int CdTurma { get; set; }

        /// <summary>
        /// A Realm link stored next to CdTurma; nothing here keeps the two in step, so callers must
        /// set both.
        /// </summary>
        public TurmaModel ObjTurma { get; set; }

        public string DsChave { get; set; }

        public string DsMenu { get; set; }

        public bool SnPermitirDesmarcar { get; set; }

        public bool SnAtivo { get; set; }

        public string DsGrupo { get; set; }

        public string DsChaveGrupo { get; set; }

        public int NrOrdem { get; set; }

        public int CdMenu { get; set; }

        public int CdItem { get; set; }

        public int NrTemplate { get; set; }

        public int NrTipo { get; set; }

        public string DsIcone { get; set; }

        #endregion
    }
}
