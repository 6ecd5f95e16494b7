/*
 * Request body of four strings; Newtonsoft.Json writes each one under its snake_case key, and any
 * left unset goes out as null.
 */
using Newtonsoft.Json;

namespace Core.DTOs.Api
{
    public class EnviaLoginDTOApi
    {
        [JsonProperty("ds_login")]
        public string DsLogin { get; set; }

        [JsonProperty("ds_senha")]
        public string DsSenha { get; set; }

        [JsonProperty("cd_cliente")]
        public string CdCliente { get; set; }

        [JsonProperty("ds_criptografia")]
        public string DsCriptografia { get; set; }
    }
}
