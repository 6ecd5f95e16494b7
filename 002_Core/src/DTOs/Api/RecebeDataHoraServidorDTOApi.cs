/*
 * Reply with a success flag and a non-nullable DtServidor, which stays default(DateTimeOffset)
 * when its key is missing.
 */
using System;
using Newtonsoft.Json;

namespace Core.DTOs.Api
{
    public class RecebeDataHoraServidorDTOApi
    {
        [JsonProperty("sucesso")]
        public bool Sucesso { get; set; }

        [JsonProperty("dt_servidor")]
        public DateTimeOffset DtServidor { get; set; }
    }
}
