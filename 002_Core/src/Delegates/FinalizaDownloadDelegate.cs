namespace Core.Delegates
{
    /// <summary>
    /// Reported once when a download has finished.
    /// </summary>
    public delegate void FinalizaDownloadDelegate(string idDownload);
}
