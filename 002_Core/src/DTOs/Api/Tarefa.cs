/*
 * Maps one homework from snake_case JSON keys via Newtonsoft.Json. Because its key spans four
 * codes, two records with the same CdTarefa but different students, classes or subjects are
 * distinct entries. MeTarefa may span several lines; TarefaToDescricaoConverter puts such text on
 * one line for the summary.
 */
using Newtonsoft.Json;
using System;

namespace Core.DTOs.Api
{
    /// <summary>
    /// Homework for one student in one subject. The app keys it by CdTarefa, CdPessoa, CdTurma and
    /// CdDisciplina together; a null DtRecebido makes the app queue a receipt.
    /// </summary>
    public class Tarefa
    {
        [JsonProperty("cd_tarefa")]
        public int CdTarefa { get; set; }
        [JsonProperty("cd_pessoa")]
        public int CdPessoa { get; set; }
        [JsonProperty("cd_turma")]
        public int CdTurma { get; set; }
        [JsonProperty("cd_disciplina")]
        public int CdDisciplina { get; set; }
        [JsonProperty("cd_matricula")]
        public int CdMatricula { get; set; }
        [JsonProperty("cd_responsavel")]
        public int CdResponsavel { get; set; }
        [JsonProperty("cd_cliente")]
        public int CdCliente { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
        [JsonProperty("ds_curso")]
        public string DsCurso { get; set; }
        [JsonProperty("ds_turma")]
        public string DsTurma { get; set; }
        [JsonProperty("ds_disciplina")]
        public string DsDisciplina { get; set; }
        [JsonProperty("ds_professor")]
        public string DsProfessor { get; set; }
        [JsonProperty("me_tarefa")]
        public string MeTarefa { get; set; }
        /// <summary>
        /// DtPrazoEntrega is the only required date. An absent key gives DateTimeOffset.MinValue
        /// and a JSON null throws, unlike the two nullable receipt dates below.
        /// </summary>
        [JsonProperty("dt_prazo_entrega")]
        public DateTimeOffset DtPrazoEntrega { get; set; }
        [JsonProperty("dt_recebido")]
        public DateTimeOffset? DtRecebido { get; set; }
        [JsonProperty("dt_lido")]
        public DateTimeOffset? DtLido { get; set; }
    }
}
