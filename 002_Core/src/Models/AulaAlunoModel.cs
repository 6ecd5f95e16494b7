/*
 * Realm-persisted record of one lesson for one student, linking turma, disciplina and pessoa
 * objects with attendance counts, content and read-state fields.
 */
using Realms;

namespace Core.Models
{
    public class AulaAlunoModel : RealmObject
    {        
        /// <summary>
        /// Realm keeps this value unique per object type, so adding a second object with the same
        /// value fails unless the write is an update.
        /// </summary>
        [PrimaryKey]
        public int CdAulaAluno { get; set; }

        public TurmaModel ObjTurma { get; set; }

        public DisciplinaModel ObjDisciplina { get; set; }

        public PessoaModel ObjPessoa { get; set; }

        public string DsProfessor { get; set; }

        public int NrEtapa { get; set; }

        public int NrAula { get; set; }

        public int NrQtdAula { get; set; }

        public int NrQtdFalta { get; set; }

        public System.DateTimeOffset DtAula { get; set; }

        public string DsConteudo { get; set; }

        public string DsFrequencia { get; set; }

        public string DsPercentualFrequencia { get; set; }

        public System.DateTimeOffset DtRecebido { get; set; }

        /// <summary>
        /// Nullable, so a record can be stored without any read time.
        /// </summary>
        public System.DateTimeOffset? DtLido { get; set; }

        public bool SnLido { get; set; }

        public bool SnAtivo { get; set; }
    }
}
