/*
 * Maps one routine entry from snake_case JSON keys via Newtonsoft.Json. RotinaToDescricaoConverter
 * reads RotinaModel fields of these same names: it joins the activity and detail texts with " - ",
 * and falls back to course, class and teacher when both texts are blank.
 */
using Newtonsoft.Json;
using System;

namespace Core.DTOs.Api
{
    /// <summary>
    /// One day's routine entry of a student's enrolment, keyed by CdRotina. A null DtRecebido makes
    /// the app queue a receipt.
    /// </summary>
    public class Rotina
    {
        [JsonProperty("cd_rotina")]
        public int CdRotina { get; set; }
        [JsonProperty("cd_pessoa")]
        public int CdPessoa { get; set; }
        [JsonProperty("cd_responsavel")]
        public int CdResponsavel { get; set; }
        [JsonProperty("cd_cliente")]
        public int CdCliente { get; set; }
        [JsonProperty("cd_matricula")]
        public int CdMatricula { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
        [JsonProperty("ds_curso")]
        public string DsCurso { get; set; }
        [JsonProperty("ds_turma")]
        public string DsTurma { get; set; }
        [JsonProperty("ds_professor")]
        public string DsProfessor { get; set; }
        /// <summary>
        /// DtRotina is not nullable: an absent key yields DateTimeOffset.MinValue, and a JSON null
        /// throws.
        /// </summary>
        [JsonProperty("dt_rotina")]
        public DateTimeOffset DtRotina { get; set; }
        [JsonProperty("me_descricao_atividade_opcao")]
        public string MeDescricaoAtividadeOpcao { get; set; }
        [JsonProperty("me_descricao_detalhe")]
        public string MeDescricaoDetalhe { get; set; }
        [JsonProperty("dt_recebido")]
        public DateTimeOffset? DtRecebido { get; set; }
        [JsonProperty("dt_lido")]
        public DateTimeOffset? DtLido { get; set; }
    }
}
