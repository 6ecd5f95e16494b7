/*
 * Defines a flat Realm-stored record of text fields plus integer order and person codes.
 */
using Realms;

namespace Core.Models{
    public class HorarioModel : RealmObject
    {
        /// <summary>
        /// There is no [PrimaryKey], so Realm accepts duplicate CdHorario values.
        /// </summary>
        public int CdHorario { get; set; }
        public int NrOrdenacao { get; set; }
        public string DsProfessor { get; set; }
        public string DsDiaSemana { get; set; }
        public string DsPeriodo { get; set; }
        public string DsDisciplina { get; set; }
        public string DsTurma { get; set; }
        public string DsAnosemestre { get; set; }
        public int CdPessoa { get; set; }
    }
}
