/*
 * Maps one support material from the sync reply onto properties named by JsonProperty for
 * Newtonsoft.Json. The material is tied to a subject and its class through CdDisciplina and
 * CdTurma, and to the viewing enrolment through CdMatricula and CdTurmaMatricula. DsLinkMaterial
 * is a plain string with no URL check here. DtMaterial is required by its type, while DtRecebido
 * and DtLido are nullable.
 */
using Newtonsoft.Json;
using System;

namespace Core.DTOs.Api
{
    /// <summary>
    /// Support material of a subject as seen from one enrolment. CdTurma is the subject's class and
    /// CdTurmaMatricula the enrolment's; SnDisciplinaForaTurmaMatricula flags when they differ.
    /// </summary>
    public class MaterialApoio
    {
        [JsonProperty("cd_material_apoio")]
        public int CdMaterialApoio { get; set; }
        [JsonProperty("cd_disciplina")]
        public int CdDisciplina { get; set; }
        [JsonProperty("cd_turma")]
        public int CdTurma { get; set; }
        /// <summary>
        /// When this differs from CdTurma, SnDisciplinaForaTurmaMatricula is the matching flag.
        /// That flag is taken from the JSON as sent and is not computed here by comparing the two
        /// codes.
        /// </summary>
        [JsonProperty("cd_turma_matricula")]
        public int CdTurmaMatricula { get; set; }
        [JsonProperty("cd_matricula")]
        public int CdMatricula { get; set; }
        [JsonProperty("cd_pessoa")]
        public int CdPessoa { get; set; }
        [JsonProperty("cd_responsavel")]
        public int CdResponsavel { get; set; }
        [JsonProperty("cd_cliente")]
        public int CdCliente { get; set; }
        [JsonProperty("ds_curso")]
        public string DsCurso { get; set; }
        [JsonProperty("ds_turma")]
        public string DsTurma { get; set; }
        [JsonProperty("ds_disciplina")]
        public string DsDisciplina { get; set; }
        [JsonProperty("sn_disciplina_fora_turma_matricula")]
        public bool SnDisciplinaForaTurmaMatricula { get; set; }
        [JsonProperty("ds_titulo")]
        public string DsTitulo { get; set; }
        [JsonProperty("me_descricao")]
        public string MeDescricao { get; set; }
        [JsonProperty("ds_professor")]
        public string DsProfessor { get; set; }
        [JsonProperty("ds_link_material")]
        public string DsLinkMaterial { get; set; }
        [JsonProperty("dt_material")]
        public DateTimeOffset DtMaterial { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
        /// <summary>
        /// These are null when the key is missing or null; DtMaterial, not being nullable, would
        /// throw on a JSON null instead.
        /// </summary>
        [JsonProperty("dt_recebido")]
        public DateTimeOffset? DtRecebido { get; set; }
        [JsonProperty("dt_lido")]
        public DateTimeOffset? DtLido { get; set; }
    }
}
