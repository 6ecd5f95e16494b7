/*
 * Reply with a success flag and a string read from ds_linha_digitavel into the shorter property
 * name LinhaDigitavel.
 */
using Newtonsoft.Json;

namespace Core.DTOs.Api
{
    public class RecebeLinhaDigitavelDTOApi
    {
        [JsonProperty("sucesso")]
        public bool Sucesso { get; set; }

        [JsonProperty("ds_linha_digitavel")]
        public string LinhaDigitavel { get; set; }
    }
}
