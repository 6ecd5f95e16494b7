/*
 * Binds the listed snake_case JSON keys to properties through Json.NET attributes and carries no
 * behaviour of its own.
 */
using Newtonsoft.Json;

namespace Core.DTOs.Api
{
    public class DisciplinaMaterialApoio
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
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
        /// <summary>
        /// A count carried as text, so any caller needing a number must parse it, and empty or
        /// non-numeric values pass through unchecked.
        /// </summary>
        [JsonProperty("ds_quantidade_materiais")]
        public string DsQuantidadeMateriais { get; set; }
        [JsonProperty("sn_disciplina_fora_turma_matricula")]
        public bool SnDisciplinaForaTurmaMatricula { get; set; }
    }
}
