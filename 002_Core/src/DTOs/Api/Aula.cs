/*
 * Carries one lesson from the sync reply; Newtonsoft.Json fills each property from the snake_case
 * key named in its JsonProperty attribute. Codes, flags and dates that are not nullable keep their
 * default (0, false, DateTimeOffset.MinValue) when the key is absent, and a JSON null in one of
 * them makes deserialization throw. CdAulaAluno, DtRecebido and DtLido are nullable and stay null
 * when the key is absent or null.
 */
using Newtonsoft.Json;
using System;

namespace Core.DTOs.Api
{
    /// <summary>
    /// One lesson of an enrolment in a subject and period. CdAulaAluno is nullable: only a lesson with
    /// an attendance record carries it, and only then is a second receipt queued for it.
    /// </summary>
    public class Aula
    {
        [JsonProperty("cd_aula")]
        public int CdAula { get; set; }
        [JsonProperty("cd_matricula")]
        public int CdMatricula { get; set; }
        [JsonProperty("cd_turma_etapa")]
        public int CdTurmaEtapa { get; set; }
        [JsonProperty("nr_etapa")]
        public int NrEtapa { get; set; }
        [JsonProperty("cd_disciplina")]
        public int CdDisciplina { get; set; }
        [JsonProperty("cd_pessoa")]
        public int CdPessoa { get; set; }
        [JsonProperty("cd_responsavel")]
        public int CdResponsavel { get; set; }
        [JsonProperty("cd_cliente")]
        public int CdCliente { get; set; }
        [JsonProperty("cd_aula_aluno")]
        public int? CdAulaAluno { get; set; }
        [JsonProperty("ds_conteudo")]
        public string DsConteudo { get; set; }
        [JsonProperty("ds_frequencia")]
        public string DsFrequencia { get; set; }
        /// <summary>
        /// DateTimeOffset keeps the offset written in the JSON text, so the lesson's calendar day
        /// depends on that offset until it is converted.
        /// </summary>
        [JsonProperty("dt_aula")]
        public DateTimeOffset DtAula { get; set; }
        [JsonProperty("ds_curso")]
        public string DsCurso { get; set; }
        [JsonProperty("ds_turma")]
        public string DsTurma { get; set; }
        [JsonProperty("ds_disciplina")]
        public string DsDisciplina { get; set; }
        [JsonProperty("ds_professor")]
        public string DsProfessor { get; set; }
        [JsonProperty("ds_etapa_descricao")]
        public string DsEtapaDescricao { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
        [JsonProperty("dt_recebido")]
        public DateTimeOffset? DtRecebido { get; set; }
        [JsonProperty("dt_lido")]
        public DateTimeOffset? DtLido { get; set; }
    }
}
