/*
 * Realm-stored descriptive assessment text for a student in one subject and stage, with an order
 * number, a received time and read tracking.
 */
using System;
using Realms;

namespace Core.Models
{
    /// <summary>
    /// No primary key is declared, so nothing here stops duplicate records for the same stage,
    /// subject and enrollment.
    /// </summary>
    public class ParecerDescritivoModel : RealmObject
    {
        public int CdTurmaEtapa { get; set; }

        public int NrEtapa { get; set; }

        public int CdDisciplina { get; set; }

        public int CdMatricula { get; set; }

        public int CdPessoa { get; set; }

        public int CdResponsavel { get; set; }

        public int CdCliente { get; set; }

        public int CdFichaIndividualMedia { get; set; }

        public int CdFichaIndividual { get; set; }

        public string DsTitulo { get; set; }

        public string DsDescricao { get; set; }

        public int NrOrdem { get; set; }

        public DateTimeOffset DtRecebido { get; set; }

        /// <summary>
        /// Null until read; SnLido is stored separately, and nothing in this class keeps the two in
        /// step.
        /// </summary>
        public DateTimeOffset? DtLido { get; set; }

        public bool SnAtivo { get; set; }

        public bool SnLido { get; set; }
    }
}
