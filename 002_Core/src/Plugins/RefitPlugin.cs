/*
 * Builds Refit API clients that all share one HttpClient. The HttpClient is created lazily on the
 * first ResolveApi call, through an IHttpClient implementation resolved from the Autofac
 * container. That first call fixes the base address and the device headers. Later calls only
 * refresh the device date header before returning a new client.
 */
using Autofac;
using Core.Interfaces;
using Refit;
using System;
using System.Net.Http;

namespace Core.Plugins
{
    public class RefitPlugin
    {
        #region Attributes

        /// <summary>
        /// Set on first access to Instance; the private constructor leaves Instance as the only way
        /// to obtain the object.
        /// </summary>
        static RefitPlugin _instance;
        /// <summary>
        /// Stays null until the first ResolveApi call, then is reused, so its base address and
        /// headers persist for the object's lifetime.
        /// </summary>
        HttpClient _httpClient;

        #endregion

        #region Properties

        public static RefitPlugin Instance =>
            _instance ?? (_instance = new RefitPlugin());

        #endregion

        #region Constructors

        private RefitPlugin()
        {
        }
        #endregion

        #region Methods

        public TService ResolveApi<TService>(string url)
        {
            // Only the first call's url takes effect; a later ResolveApi with a different url
            // still sends requests to the first base address.
            if (_httpClient == null)
            {
                _httpClient = InstanciarHttpClient();
                _httpClient.BaseAddress = new Uri(url);
                _httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Api-Ds-Versao-App", "v3.91");
                _httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Api-Ds-Id-Dispositivo", AppConfig.ApiDsIdDispositivo);
                _httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Api-Ds-Plataforma-Dispositivo", AppConfig.ApiDsPlataformaDispositivo);
                _httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Api-Ds-Tipo-Dispositivo", AppConfig.ApiDsTipoDispositivo);
                _httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Api-Ds-Modelo-Dispositivo", AppConfig.ApiDsModeloDispositivo);
                _httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Api-Ds-Versao-Dispositivo", AppConfig.ApiDsVersaoDispositivo);
                _httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Api-Ds-Timezone-Dispositivo", AppConfig.ApiDsTimezoneDispositivo);
                _httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Api-Ds-Data-Dispositivo", AppConfig.ApiDsDataDispositivo);
                _httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Api-Sn-Telemetria", AppConfig.ApiSnTelemetria);
            }
            else
            {
                // The old value is removed first because TryAddWithoutValidation would append a
                // second value to an existing header instead of replacing it.
                _httpClient.DefaultRequestHeaders.Remove("Api-Ds-Data-Dispositivo");
                _httpClient.DefaultRequestHeaders.TryAddWithoutValidation("Api-Ds-Data-Dispositivo", AppConfig.ApiDsDataDispositivo);
            }

            // A new Refit client is built on every call, and all of them share one HttpClient.
            // Newtonsoft, so the DTOs' [JsonProperty] names are the ones sent and read. A failed
            // connection surfaces as thrown (WebException), not wrapped, as the callers test for it.
            return RestService.For<TService>(_httpClient, new RefitSettings { ContentSerializer = new NewtonsoftJsonContentSerializer(), TransportExceptionFactory = (requisicao, excecao, token) => excecao });
        }

        private HttpClient InstanciarHttpClient()
        {
            // App.Container must already be built before the first ResolveApi call, because this
            // is where it is first used.
            var httpClientInterface = App.Container.Resolve<IHttpClient>();
            return httpClientInterface.CriarInstancia();
        }

        #endregion
    }
}
