using Newtonsoft.Json;

namespace Core.DTOs.Api
{
    /// <summary>
    /// A file of a support material. DsLink is the file's own link; the app downloads it by
    /// CdMaterialApoioArquivo and saves it as DsNomeArquivo.
    /// </summary>
    public class MaterialApoioArquivo
    {
        [JsonProperty("cd_material_apoio_arquivo")]
        public int CdMaterialApoioArquivo { get; set; }
        [JsonProperty("cd_material_apoio")]
        public int CdMaterialApoio { get; set; }
        [JsonProperty("cd_disciplina")]
        public int CdDisciplina { get; set; }
        [JsonProperty("ds_link")]
        public string DsLink { get; set; }
        [JsonProperty("ds_nome_arquivo")]
        public string DsNomeArquivo { get; set; }
        [JsonProperty("cd_turma")]
        public int CdTurma { get; set; }
        [JsonProperty("cd_turma_matricula")]
        public int CdTurmaMatricula { get; set; }
        [JsonProperty("cd_matricula")]
        public int CdMatricula { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
    }
}
