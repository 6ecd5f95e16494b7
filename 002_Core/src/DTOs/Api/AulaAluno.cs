/*
 * Maps one student's attendance in one lesson from snake_case JSON keys through Newtonsoft.Json
 * attributes. NrQtdAula and NrQtdFalta are integers, while DsFrequencia and DsPercentualFrequencia
 * arrive as text, so any use of them as numbers has to parse them first.
 */
using Newtonsoft.Json;
using System;

namespace Core.DTOs.Api
{
    /// <summary>
    /// Attendance record of a student in a lesson. The sync reply carries no list of it; the shape
    /// mirrors AulaAlunoModel by key.
    /// </summary>
    public class AulaAluno
    {
        [JsonProperty("cd_aula_aluno")]
        public int CdAulaAluno { get; set; }
        [JsonProperty("cd_turma")]
        public int CdTurma { get; set; }
        [JsonProperty("cd_disciplina")]
        public int CdDisciplina { get; set; }
        [JsonProperty("cd_pessoa")]
        public int CdPessoa { get; set; }
        [JsonProperty("ds_professor")]
        public string DsProfessor { get; set; }
        [JsonProperty("nr_etapa")]
        public int NrEtapa { get; set; }
        [JsonProperty("nr_aula")]
        public int NrAula { get; set; }
        [JsonProperty("nr_qtd_aula")]
        public int NrQtdAula { get; set; }
        [JsonProperty("nr_qtd_falta")]
        public int NrQtdFalta { get; set; }
        [JsonProperty("dt_aula")]
        public DateTimeOffset DtAula { get; set; }
        [JsonProperty("ds_conteudo")]
        public string DsConteudo { get; set; }
        [JsonProperty("ds_frequencia")]
        public string DsFrequencia { get; set; }
        [JsonProperty("ds_percentual_frequencia")]
        public string DsPercentualFrequencia { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
        /// <summary>
        /// DtRecebido and DtLido are nullable, so an absent or null key leaves them null. DtAula is
        /// not nullable: it would take MinValue when absent and throw on a JSON null.
        /// </summary>
        [JsonProperty("dt_recebido")]
        public DateTimeOffset? DtRecebido { get; set; }
        [JsonProperty("dt_lido")]
        public DateTimeOffset? DtLido { get; set; }
    }
}
