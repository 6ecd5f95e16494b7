/*
 * Download kind taken by IGerenciadorDownload's Baixar and Cancelar calls.
 */
namespace Core.Enums
{
    public enum TipoDownloadEnum
    {
    }
}
