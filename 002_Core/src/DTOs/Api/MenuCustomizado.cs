using Newtonsoft.Json;

namespace Core.DTOs.Api
{
    /// <summary>
    /// A school-defined menu entry of a class. TpPapel is 1 for a guardian and 2 for a dependent;
    /// SnAbrirLinkDentroApp opens the link in the app's web view instead of the browser.
    /// </summary>
    public class MenuCustomizado
    {
        [JsonProperty("cd_app_perfil_menu_customizado")]
        public int CdAppPerfilMenuCustomizado { get; set; }
        [JsonProperty("cd_turma")]
        public int CdTurma { get; set; }
        [JsonProperty("ds_menu")]
        public string DsMenu { get; set; }
        [JsonProperty("tp_papel")]
        public int TpPapel { get; set; }
        [JsonProperty("sn_abrir_link_dentro_app")]
        public bool SnAbrirLinkDentroApp { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
    }
}
