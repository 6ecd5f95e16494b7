/*
 * Maps a person's canteen balance from snake_case JSON keys via Newtonsoft.Json. The balance stays
 * a string, so any comparison or arithmetic needs parsing first.
 */
using Newtonsoft.Json;

namespace Core.DTOs.Api
{
    /// <summary>
    /// Canteen balance of a person, as display text.
    /// </summary>
    public class CantinaSaldo
    {
        [JsonProperty("cd_cantina_saldo")]
        public int CdCantinaSaldo { get; set; }
        [JsonProperty("cd_pessoa")]
        public int CdPessoa { get; set; }
        [JsonProperty("cd_cliente")]
        public int CdCliente { get; set; }
        [JsonProperty("sn_ativo")]
        public bool SnAtivo { get; set; }
        [JsonProperty("ds_saldo")]
        public string DsSaldo { get; set; }
    }
}
