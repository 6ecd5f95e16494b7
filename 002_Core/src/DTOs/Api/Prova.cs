/*
 * Holds one JSON record, mapped key by key through Json.NET attributes, combining ids, descriptive
 * strings and dates in one flat shape. Only attributes and auto-properties are present, so every
 * rule about the data lies in which types accept null.
 */
using Newtonsoft.Json;
using System;

namespace Core.DTOs.Api
{
    public class Prova
    {
        [JsonProperty("cd_turma_etapa")]
        public int CdTurmaEtapa { get; set; }
        [JsonProperty("nr_etapa")]
        public int NrEtapa { get; set; }
        [JsonProperty("cd_disciplina")]
        public int CdDisciplina { get; set; }
        [JsonProperty("cd_matricula")]
        public int CdMatricula { get; set; }
        [JsonProperty("cd_prova")]
        public int CdProva { get; set; }
        [JsonProperty("cd_pessoa")]
        public int CdPessoa { get; set; }
        [JsonProperty("cd_responsavel")]
        public int CdResponsavel { get; set; }
        [JsonProperty("cd_cliente")]
        public int CdCliente { get; set; }
        /// <summary>
        /// Nullable, unlike the other ids here, so a JSON null deserializes cleanly instead of
        /// failing conversion to int.
        /// </summary>
        [JsonProperty("cd_fi_prova")]
        public int? CdFiProva { get; set; }
        [JsonProperty("ds_prova")]
        public string DsProva { get; set; }
        /// <summary>
        /// Null stays distinct from 0, so a JSON null is not read as a value of zero.
        /// </summary>
        [JsonProperty("vl_nota")]
        public double? VlNota { get; set; }
        /// <summary>
        /// Non-nullable: an absent dt_prova leaves default(DateTimeOffset), which is
        /// DateTimeOffset.MinValue, and an explicit null fails deserialization.
        /// </summary>
        [JsonProperty("dt_prova")]
        public DateTimeOffset DtProva { get; set; }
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
        [JsonProperty("ds_etapa_descricao")]
        public string DsEtapaDescricao { get; set; }
        [JsonProperty("dt_liberacao_mp")]
        public DateTimeOffset? DtLiberacaoMp { get; set; }
        [JsonProperty("sn_libera_notas_apos_fim_etapa")]
        public bool SnLiberaNotasAposFimEtapa { get; set; }
        /// <summary>
        /// DtRecebido and DtLido are independent nullables, and nothing here requires one to be set
        /// before the other.
        /// </summary>
        [JsonProperty("dt_recebido")]
        public DateTimeOffset? DtRecebido { get; set; }
        [JsonProperty("dt_lido")]
        public DateTimeOffset? DtLido { get; set; }
    }
}
