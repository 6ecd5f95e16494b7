/*
 * Maps one JSON object from an API response onto a flat record through Json.NET, each JsonProperty
 * attribute binding a snake_case key to the property below it. The class holds no logic, so it is
 * only used by being read or written through a serializer. A change to a key string breaks the
 * binding for that property without any compile error.
 */
using Newtonsoft.Json;
using System;

namespace Core.DTOs.Api
{
    public class DisciplinaAula
    {
        [JsonProperty("cd_disciplina")]
        public int CdDisciplina { get; set; }
        [JsonProperty("ds_disciplina")]
        public string DsDisciplina { get; set; }
        [JsonProperty("cd_turma")]
        public int CdTurma { get; set; }
        [JsonProperty("cd_turma_matricula")]
        public int CdTurmaMatricula { get; set; }
        [JsonProperty("ds_turma")]
        public string DsTurma { get; set; }
        [JsonProperty("cd_matricula")]
        public int CdMatricula { get; set; }
        [JsonProperty("cd_turma_etapa")]
        public int CdTurmaEtapa { get; set; }
        [JsonProperty("nr_etapa")]
        public int NrEtapa { get; set; }
        /// <summary>
        /// Typed as string, so Json.NET takes either JSON text or a number here, and no numeric
        /// parsing or range check happens on this side.
        /// </summary>
        [JsonProperty("ds_percentual_frequencia")]
        public string DsPercentualFrequencia { get; set; }
        [JsonProperty("ds_falta")]
        public string DsFalta { get; set; }
        [JsonProperty("ds_situacao")]
        public string DsSituacao { get; set; }
        [JsonProperty("sn_disciplina_fora_turma_matricula")]
        public bool SnDisciplinaForaTurmaMatricula { get; set; }
        /// <summary>
        /// Nullable: a JSON null or an absent key leaves null here. A non-nullable int or bool
        /// above gets 0 or false when its key is absent, and fails conversion on an explicit null.
        /// </summary>
        [JsonProperty("dt_liberacao_mp")]
        public DateTimeOffset? DtLiberacaoMp { get; set; }
        [JsonProperty("dt_liberacao_exame_final")]
        public DateTimeOffset? DtLiberacaoExameFinal { get; set; }
        [JsonProperty("sn_situacao_exame")]
        public bool SnSituacaoExame { get; set; }
        [JsonProperty("sn_faltou_exame")]
        public bool SnFaltouExame { get; set; }
        [JsonProperty("vl_exame_final")]
        public double? VlExameFinal { get; set; }
        [JsonProperty("ds_situacao_exame")]
        public string DsSituacaoExame { get; set; }        
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }        
    }
}
