/*
 * Holds the app's Portuguese user-facing error messages as static strings, so every caller shows
 * the same wording for missing apps or files, download problems, lost connectivity and loading
 * failures.
 */
namespace Core.Constants
{
    /// <summary>
    /// These are static fields rather than const, so callers read the current value at run time
    /// instead of a copy fixed when they were compiled.
    /// </summary>
    public class ExceptionConstant
    {
        public static string AppPadraoNaoEncontrado = "Não foi encontrado um aplicativo para abrir o arquivo.";
        public static string ArquivoNaoEncontradoBaixarNovamente = "O arquivo solicitado não foi encontrado. Baixe-o novamente para realizar a operação.";
        public static string FalhaCancelarDownload = "Não foi possível cancelar o download.";
        public static string NenhumDownloadParaCancelar = "Nenhum download encontrado para cancelar.";
        public static string TipoDownloadNaoConfiguracao = "Não foi possível realizar o download. Este tipo de download não foi configurado.";
        /// <summary>
        /// The {0} placeholder is filled by string.Format; formatting with id 42, for example,
        /// produces the message ending in "com id 42".
        /// </summary>
        public static string RecadoAnexoDownloadIdNaoEncontrado = "Não foi encontrado o anexo do recado com id {0}";
        public static string SemConexaoComInternet = "Parece que você não está conectado à internet. Verifique sua conexão e tente novamente.";
        public static string ImpossivelCarregarInformacoesUsuarioLogado = "Não foi possível carregar as informações do usuário logado.";
        public static string ImpossivelCarregarInformacoesCliente = "Não foi possível carregar as informações do cliente.";
        /// <summary>
        /// Escaped quotes surround the placeholder, so the formatted text shows the supplied
        /// parameter name inside double quotes.
        /// </summary>
        public static string ImpossivelCarregarInformacoesParametro = "Não foi possível carregar a informação do texto \"{0}\".";
    }
}
