using Core.Services;

namespace Core
{
    /// <summary>
    /// App-wide settings: the device values sent as headers on every API call (filled at start-up
    /// and before each call), the server addresses of photos, logos and files, and the local media
    /// folders.
    /// </summary>
    public static class AppConfig
    {
        #region Cabeçalhos da API

        public static string ApiDsIdDispositivo { get; set; }
        public static string ApiDsPlataformaDispositivo { get; set; }
        public static string ApiDsTipoDispositivo { get; set; }
        public static string ApiDsModeloDispositivo { get; set; }
        public static string ApiDsVersaoDispositivo { get; set; }
        public static string ApiDsTimezoneDispositivo { get; set; }
        public static string ApiDsDataDispositivo { get; set; }
        public static string ApiSnTelemetria { get; set; } = "false";

        #endregion

        #region Endereços do servidor

        /// <summary>
        /// All four follow the API base address, so API_URL moves them with it.
        /// </summary>
        public static string ApiRoboFotoPerfilUrl => ApiService._url + "/foto-perfil";
        public static string ApiRoboFotoClienteUrl => ApiService._url + "/foto-cliente";
        public static string ApiRoboMaterialArquivoUrl => ApiService._url + "/material-arquivo";
        public static string ApiRoboAnexoRecadoUrl => ApiService._url + "/anexo-recado";

        #endregion

        #region Diretórios de mídia

        /// <summary>
        /// The other media folders sit under this one, so deleting it clears every download.
        /// </summary>
        public const string DiretorioMidia = "Midia";
        public const string DiretorioMidiaMensalidade = DiretorioMidia + "/Mensalidade";
        public const string DiretorioMidiaRecado = DiretorioMidia + "/Recado";
        public const string DiretorioMidiaLinksDinamicos = DiretorioMidia + "/LinksDinamicos";

        #endregion
    }
}
