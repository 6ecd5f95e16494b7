namespace Core.Interfaces
{
    /// <summary>
    /// The app's download folders on the device.
    /// </summary>
    public interface IDiretorio
    {
        /// <summary>
        /// Full path of a folder given relative to the app's download area.
        /// </summary>
        string CarregarDiretorioDownload(string diretorioRelativo);

        void Excluir(string diretorio);
    }
}
