namespace Core.Delegates
{
    /// <summary>
    /// Reported while a file downloads; the percentage runs from 0 to 1.
    /// </summary>
    public delegate void AtualizaProgressoDownloadDelegate(string idDownload, long totalBytesRecebidos, long totalBytesGeral, double percentualDownload);
}
