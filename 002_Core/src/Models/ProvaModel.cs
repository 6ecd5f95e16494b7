/*
 * Realm-stored flat record of one prova entry, holding integer keys, descriptive strings, a grade,
 * dates and flags. It declares no primary key, so Realm lets several stored objects share the same
 * CdProva.
 */
using System;
using Realms;

namespace Core.Models
{
    public class ProvaModel : RealmObject
    {
        public int CdTurmaEtapa { get; set; }
        public int NrEtapa { get; set; }
        public int CdDisciplina { get; set; }
        public int CdMatricula { get; set; }
        public int CdProva { get; set; }
        public int CdPessoa { get; set; }
        public int CdResponsavel { get; set; }
        public int CdCliente { get; set; }
        public int? CdFiProva { get; set; }
        public string DsProva { get; set; }
        /// <summary>
        /// Nullable, so a missing grade is stored as null rather than as zero.
        /// </summary>
        public double? VlNota { get; set; }
        public DateTimeOffset DtProva { get; set; }
        public string DsCurso { get; set; }
        public string DsTurma { get; set; }
        public string DsDisciplina { get; set; }
        public string DsProfessor { get; set; }
        public string DsEtapaDescricao { get; set; }
        /// <summary>
        /// Nullable; when unset, Realm stores null rather than a default date.
        /// </summary>
        public DateTimeOffset? DtLiberacaoMp { get; set; }
        public bool SnLiberaNotasAposFimEtapa { get; set; }
        public DateTimeOffset DtRecebido { get; set; }
        public DateTimeOffset? DtLido { get; set; }
        public bool SnAtivo { get; set; }
        public bool SnLido { get; set; }
    }
}
