/*
 * Stores one weekly timetable slot in Realm, linking a class, a discipline and a person, with
 * start and end values and read tracking through DtRecebido, DtLido and SnLido.
 */
using System;
using Realms;

namespace Core.Models
{
    public class TurmaHorarioModel : RealmObject
    {
        /// <summary>
        /// CdTurmaHorario is the primary key, so each slot code maps to one stored object.
        /// </summary>
        [PrimaryKey]
        public int CdTurmaHorario { get; set; }
        public TurmaModel ObjTurma { get; set; }
        public DisciplinaModel ObjDisciplina { get; set; }
        public string NmProfessor { get; set; }
        public int NrDiaSemana { get; set; }
        public DateTimeOffset? DtInicio { get; set; }
        public DateTimeOffset? DtFim { get; set; }
        public long HrInicio { get; set; }
        public long HrFim { get; set; }
        public string DsTurno { get; set; }
        public string DsDescricao { get; set; }
        public bool SnAtivo { get; set; }
        public PessoaModel ObjPessoa { get; set; }
        public DateTimeOffset DtRecebido { get; set; }
        public DateTimeOffset? DtLido { get; set; }
        public bool SnLido { get; set; }
    }
}
