/*
 * Realm-persisted row combining integer codes, text with matching colour strings, nullable scores
 * and release dates, and boolean flags. It declares no primary key, so Realm accepts several rows
 * with identical codes, and queries must filter on those codes to find one.
 */
using Newtonsoft.Json;
using Realms;
using System;

namespace Core.Models
{
    public class DisciplinaBoletimModel : RealmObject
    {
        public int CdMatricula { get; set; }

        public int CdTurmaEtapa { get; set; }

        public int CdTurma { get; set; }

        public int CdTurmaMatricula { get; set; }

        public int NrEtapa { get; set; }

        public int CdDisciplina { get; set; }

        public string DsDisciplina { get; set; }

        public string DsTurma { get; set; }

        /// <summary>
        /// Nullable, like the exam and final values, so an absent score stays null instead of
        /// reading as 0.
        /// </summary>
        public double? VlNota { get; set; }

        public string DsSituacao { get; set; }

        public string DsSituacaoCor { get; set; }

        public bool SnDisciplinaForaTurmaMatricula { get; set; }

        public DateTimeOffset? DtLiberacaoMp { get; set; }


        public DateTimeOffset? DtLiberacaoExameFinal { get; set; }

        public bool SnSituacaoExame { get; set; }

        public double? VlExameFinal { get; set; }

        public double? VlMediaFinal { get; set; }

        public bool SnFaltouExame { get; set; }

        public string DsSituacaoExame { get; set; }

        public string DsSituacaoCorExame { get; set; }

        public bool SnAtivo { get; set; }

    }
}
