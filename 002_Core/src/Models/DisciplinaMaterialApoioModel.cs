/*
 * Realm-persisted row of integer codes, display strings and two flags, with no primary key, so
 * Realm allows duplicate rows.
 */
using Realms;

namespace Core.Models
{
    public class DisciplinaMaterialApoioModel : RealmObject
    {
        public int CdDisciplina { get; set; }

        public string DsDisciplina { get; set; }

        public int CdTurma { get; set; }

        public int CdTurmaMatricula { get; set; }

        public string DsTurma { get; set; }

        public int CdMatricula { get; set; }

        /// <summary>
        /// Kept as text, so numeric use needs parsing.
        /// </summary>
        public string DsQuantidadeMateriais { get; set; }

        public bool SnDisciplinaForaTurmaMatricula { get; set; }

        public bool SnAtivo { get; set; }
    }
}
