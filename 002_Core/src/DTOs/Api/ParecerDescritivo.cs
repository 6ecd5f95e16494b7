/*
 * Maps one descriptive report text from snake_case JSON keys via Newtonsoft.Json. It carries the
 * same report-card keys as Media (CdFichaIndividualMedia and CdFichaIndividual), plus the same
 * enrolment, person, stage and subject codes, so the two can be matched to one report-card row.
 * DsDescricao holds the text itself; there is no grade and no release date.
 */
using Newtonsoft.Json;
using System;

namespace Core.DTOs.Api
{
    /// <summary>
    /// Descriptive report text of a report-card row, one per title and order.
    /// </summary>
    public class ParecerDescritivo
    {
        [JsonProperty("cd_ficha_individual_media")]
        public int CdFichaIndividualMedia { get; set; }
        [JsonProperty("cd_ficha_individual")]
        public int CdFichaIndividual { get; set; }
        [JsonProperty("cd_matricula")]
        public int CdMatricula { get; set; }
        [JsonProperty("cd_pessoa")]
        public int CdPessoa { get; set; }
        [JsonProperty("cd_responsavel")]
        public int CdResponsavel { get; set; }
        [JsonProperty("cd_cliente")]
        public int CdCliente { get; set; }
        [JsonProperty("cd_turma_etapa")]
        public int CdTurmaEtapa { get; set; }
        [JsonProperty("nr_etapa")]
        public int NrEtapa { get; set; }
        [JsonProperty("cd_disciplina")]
        public int CdDisciplina { get; set; }
        [JsonProperty("ds_titulo")]
        public string DsTitulo { get; set; }
        [JsonProperty("ds_descricao")]
        public string DsDescricao { get; set; }
        [JsonProperty("nr_ordem")]
        public int NrOrdem { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
        /// <summary>
        /// DtRecebido and DtLido stay null when the key is absent or null.
        /// </summary>
        [JsonProperty("dt_recebido")]
        public DateTimeOffset? DtRecebido { get; set; }
        [JsonProperty("dt_lido")]
        public DateTimeOffset? DtLido { get; set; }
    }
}
