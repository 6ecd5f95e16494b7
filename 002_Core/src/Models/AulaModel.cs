/*
 * Realm stores each get/set property as a column because the class derives from RealmObject; the
 * class only holds integer codes, texts, dates and two flags, with no logic.
 */
using System;
using Realms;

namespace Core.Models
{
    public class AulaModel : RealmObject
    {
        public int CdTurmaEtapa { get; set; }
        public int NrEtapa { get; set; }
        public int CdDisciplina { get; set; }
        public int CdMatricula { get; set; }
        public int CdAula { get; set; }
        public int CdPessoa { get; set; }
        public int CdResponsavel { get; set; }
        public int CdCliente { get; set; }
        /// <summary>
        /// Nullable, unlike the other codes, so a record may be stored without this value.
        /// </summary>
        public int? CdAulaAluno { get; set; }

        public string DsConteudo { get; set; }
        public string DsFrequencia { get; set; }

        public DateTimeOffset DtAula { get; set; }

        public string DsCurso { get; set; }
        public string DsTurma { get; set; }
        public string DsDisciplina { get; set; }
        public string DsProfessor { get; set; }
        public string DsEtapaDescricao { get; set; }

        public DateTimeOffset DtRecebido { get; set; }
        /// <summary>
        /// Nullable, while SnLido is a separate flag; nothing here keeps the two in step.
        /// </summary>
        public DateTimeOffset? DtLido { get; set; }

        public bool SnAtivo { get; set; }
        public bool SnLido { get; set; }
    }
}
