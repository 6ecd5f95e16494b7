using Core.Delegates;
using Core.Enums;
using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Downloads that report progress and completion through delegates.
    /// </summary>
    public interface IGerenciadorDownload
    {
        /// <summary>
        /// Returns the id of the download at once.
        /// </summary>
        string Baixar(TipoDownloadEnum tipoDownload, string url, string diretorioArquivo, string nomeArquivo,
                      AtualizaProgressoDownloadDelegate atualizaProgressoDownloadDelegate, FinalizaDownloadDelegate finalizaDownloadDelegate);

        Task Cancelar(TipoDownloadEnum tipoDownload, string idDownload);
    }
}
