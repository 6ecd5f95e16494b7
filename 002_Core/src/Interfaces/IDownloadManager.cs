using System.Threading.Tasks;

namespace Core.Interfaces
{
    /// <summary>
    /// Background downloads into the media folder; progress is reported by message.
    /// </summary>
    public interface IDownloadManager
    {
        /// <summary>
        /// Returns the id of the download at once.
        /// </summary>
        string Download(string url, string nome);

        Task Cancelar(string downloadId);
    }
}
