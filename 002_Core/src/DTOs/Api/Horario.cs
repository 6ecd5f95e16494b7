using Newtonsoft.Json;

namespace Core.DTOs.Api
{
    /// <summary>
    /// One timetable slot of a person in a year/semester. The app replaces the whole timetable on
    /// every sync, so each reply must carry all slots.
    /// </summary>
    public class Horario
    {
        [JsonProperty("cd_horario")]
        public int CdHorario { get; set; }
        [JsonProperty("nr_ordenacao")]
        public int NrOrdenacao { get; set; }
        [JsonProperty("cd_pessoa")]
        public int CdPessoa { get; set; }
        [JsonProperty("ds_anosemestre")]
        public string DsAnosemestre { get; set; }
        [JsonProperty("ds_professor")]
        public string DsProfessor { get; set; }
        [JsonProperty("ds_dia_semana")]
        public string DsDiaSemana { get; set; }
        [JsonProperty("ds_periodo")]
        public string DsPeriodo { get; set; }
        [JsonProperty("ds_disciplina")]
        public string DsDisciplina { get; set; }
        [JsonProperty("ds_turma")]
        public string DsTurma { get; set; }
    }
}
