namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Life cycle of a download; COMPLETED, ERROR and CANCELABLE are final states. DOWNLOADED means
    /// the data has arrived but the file is not finished yet.
    /// </summary>
    public enum DownloadFileStatus
    {
        NOT_STARTED,
        DOWNLOADED,
        IN_PROGRESS,
        PAUSED,
        COMPLETED,
        CANCELABLE,
        ERROR
    }
}
