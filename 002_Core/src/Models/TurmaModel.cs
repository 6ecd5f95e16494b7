using Realms;

namespace Core.Models
{
    /// <summary>
    /// Stores a class (turma) in Realm with its course, term, turno and stage labels; CdTurma is
    /// the primary key that timetable slots reference through ObjTurma.
    /// </summary>
    public class TurmaModel : RealmObject
    {
        [PrimaryKey]
        public int CdTurma { get; set; }
        public CursoModel ObjCurso { get; set; }
        public string DsAnosemestre { get; set; }
        public string DsChaveTurma { get; set; }
        public string DsDescricao { get; set; }
        public string DsTurno { get; set; }
        public string DsSerie { get; set; }
        public string DsDescricaoEtapa { get; set; }
        public string DsEtapaAbreviado { get; set; }
        public string DsDescricaoEtapaFinal { get; set; }
        public bool SnAtivo { get; set; }
    }
}
