/*
 * Reply with a success flag and a mensagem string, which Newtonsoft.Json reads from the matching
 * keys.
 */
using Newtonsoft.Json;

namespace Core.DTOs.Api
{
    public class RecebeRespostaErroDTOApi
    {
        [JsonProperty("sucesso")]
        public bool Sucesso { get; set; }

        [JsonProperty("mensagem")]
        public string Mensagem { get; set; }
    }
}
