/*
 * Realm-persisted row, unique by its integer code, linked to one CursoModel object.
 */
using Realms;

namespace Core.Models
{
    public class DisciplinaModel : RealmObject
    {
        [PrimaryKey]
        public int CdDisciplina { get; set; }

        /// <summary>
        /// Realm object link, which may be null.
        /// </summary>
        public CursoModel ObjCurso { get; set; }

        public string DsDisciplina { get; set; }

        public string DsCodigoDisciplina { get; set; }

        public bool SnAtivo { get; set; }
    }
}
