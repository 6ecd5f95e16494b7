/*
 * Maps one grade field of a report-card row from snake_case JSON keys via Newtonsoft.Json.
 * CdFichaIndividual identifies the row, CdFichaIndividualMedia identifies this field, and DsCampo
 * says which field VlNota holds. VlNota is a nullable double, so a missing or null grade stays
 * null rather than becoming 0. ParamCasasDecimaisNotasConverter gives empty text for null and
 * rounds any other value to the school's decimals; for example, 7.25 with one place shows 7.3.
 */
using Newtonsoft.Json;
using System;

namespace Core.DTOs.Api
{
    /// <summary>
    /// One average or grade field of a report-card row. DsCampo names the field (vl_media_etapa,
    /// vl_exame, vl_media_final...) and each release date decides when the app may show it; a null
    /// date means no date was sent.
    /// </summary>
    public class Media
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
        [JsonProperty("vl_nota")]
        public double? VlNota { get; set; }
        [JsonProperty("ds_descricao")]
        public string DsDescricao { get; set; }
        [JsonProperty("ds_titulo")]
        public string DsTitulo { get; set; }
        [JsonProperty("nr_ordem")]
        public int NrOrdem { get; set; }
        /// <summary>
        /// The four release dates are independent and each is nullable. Any code comparing them
        /// with the current time has to decide separately what a null date means.
        /// </summary>
        [JsonProperty("dt_liberacao_np")]
        public DateTimeOffset? DtLiberacaoNp { get; set; }
        [JsonProperty("dt_liberacao_re")]
        public DateTimeOffset? DtLiberacaoRe { get; set; }
        [JsonProperty("dt_liberacao_mp")]
        public DateTimeOffset? DtLiberacaoMp { get; set; }
        [JsonProperty("dt_liberacao_exame_final")]
        public DateTimeOffset? DtLiberacaoExameFinal { get; set; }
        [JsonProperty("ds_campo")]
        public string DsCampo { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
        [JsonProperty("dt_recebido")]
        public DateTimeOffset? DtRecebido { get; set; }
        [JsonProperty("dt_lido")]
        public DateTimeOffset? DtLido { get; set; }
    }
}
