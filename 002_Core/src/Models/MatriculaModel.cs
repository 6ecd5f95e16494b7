/*
 * Realm-persisted record keyed by CdMatricula that links one PessoaModel and one TurmaModel and
 * carries a status string and two boolean flags.
 */
using Realms;

namespace Core.Models
{
    public class MatriculaModel : RealmObject
    {
        [PrimaryKey]
        public int CdMatricula
        {
            get;
            set;
        }

        /// <summary>
        /// These are Realm to-one links, which read as null while unassigned.
        /// </summary>
        public PessoaModel ObjPessoa
        {
            get;
            set;
        }

        public TurmaModel ObjTurma
        {
            get;
            set;
        }

        public bool SnMatriculado
        {
            get;
            set;
        }

        public string DsSituacaoMatricula
        {
            get;
            set;
        }

        public bool SnAtivo
        {
            get;
            set;
        }
    }
}
