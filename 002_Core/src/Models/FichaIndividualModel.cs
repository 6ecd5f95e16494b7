/*
 * Declares a Realm-stored record keyed by CdFichaIndividual. It links to three other Realm objects
 * and holds nullable numbers, text, flags and two timestamps.
 */
using System;
using Realms;

namespace Core.Models
{
    public class FichaIndividualModel : RealmObject
    {
        /// <summary>
        /// Realm rejects adding a second object with an existing key unless the write uses update
        /// mode.
        /// </summary>
        [PrimaryKey]
        public int CdFichaIndividual { get; set; }

        /// <summary>
        /// Realm object links may be null, so readers must check them before dereferencing.
        /// </summary>
        public TurmaEtapaModel ObjTurmaEtapa { get; set; }

        public DisciplinaModel ObjDisciplina { get; set; }

        public PessoaModel ObjPessoa { get; set; }

        public int NrEtapa { get; set; }

        /// <summary>
        /// Nullable, so a missing value is stored as null instead of zero.
        /// </summary>
        public double? VlNota { get; set; }

        public double? VlNotaSa { get; set; }

        public double? VlAjuste { get; set; }

        public double? VlExame { get; set; }

        public double? VlFalta { get; set; }

        public double? VlExameFinal { get; set; }

        public double? VlMediaFinal { get; set; }

        public double? VlSegundaEpoca { get; set; }

        public double? VlMediaAnual { get; set; }

        public string DsParecerDescritivo { get; set; }

        public string DsSituacaoMatricula { get; set; }

        public string DsSituacaoCor { get; set; }

        public bool SnSituacaoMatricula { get; set; }

        public DateTimeOffset DtRecebido { get; set; }

        /// <summary>
        /// Nullable, unlike DtRecebido, which falls back to default(DateTimeOffset) when never set.
        /// </summary>
        public DateTimeOffset? DtLido { get; set; }

        public bool SnLido { get; set; }

        public bool SnAtivo { get; set; }
    }
}
