/*
 * Defines a Realm-stored record keyed by an integer. It links to turma, disciplina and pessoa
 * objects and holds dates, flags and an optional note value, plus a derived local-time date.
 */
using System;
using Realms;

namespace Core.Models{
    public class FiProvaModel : RealmObject
    {
		public FiProvaModel()
        {
        }

        /// <summary>
        /// Realm refuses a second object with an existing CdFiProva unless the add is an update.
        /// </summary>
        [PrimaryKey]
        public int CdFiProva { get; set; }
        public TurmaModel ObjTurma { get; set; }
        public DisciplinaModel ObjDisciplina { get; set; }
        public PessoaModel ObjPessoa { get; set; }
        public string DsProfessor { get; set; }
        public int NrProva { get; set; }
        public DateTimeOffset DtProva { get; set; }
        public string DsProva { get; set; }
        public int NrEtapa { get; set; }
        /// <summary>
        /// Nullable, so "no value" stays distinct from 0.
        /// </summary>
        public double? VlNota { get; set; }
        public DateTimeOffset DtRecebido { get; set; }
        public DateTimeOffset? DtLido { get; set; }
        public bool SnLido { get; set; }
        public bool SnAtivo { get; set; }

		/// <summary>
		/// [Ignored] keeps this out of the Realm schema, and it is recomputed on every read. For
		/// example, a stored 12:00 +00:00 read at -03:00 gives 09:00 -03:00.
		/// </summary>
		[Ignored]
        public DateTimeOffset DtProvaLocal => DtProva.ToLocalTime();
	}
}
