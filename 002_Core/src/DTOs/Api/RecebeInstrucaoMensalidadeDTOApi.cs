/*
 * Reply with a success flag and one string, DsInstrucao, which stays null when its key is absent.
 */
using Newtonsoft.Json;

namespace Core.DTOs.Api
{
    public class RecebeInstrucaoMensalidadeDTOApi
    {
        [JsonProperty("sucesso")]
        public bool Sucesso { get; set; }

        [JsonProperty("ds_instrucao")]
        public string DsInstrucao { get; set; }
    }
}
