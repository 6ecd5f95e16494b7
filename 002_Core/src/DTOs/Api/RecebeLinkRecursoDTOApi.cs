/*
 * Reply with a success flag and two strings read from ds_link and ds_url_login_automatico_app;
 * each stays null if its key is absent.
 */
using Newtonsoft.Json;

namespace Core.DTOs.Api
{
    public class RecebeLinkRecursoDTOApi
    {
        [JsonProperty("sucesso")]
        public bool Sucesso { get; set; }

        [JsonProperty("ds_link")]
        public string DsLink { get; set; }

		[JsonProperty("ds_url_login_automatico_app")]
		public string DsUrlLoginAutomaticoApp { get; set; }
    }
}
