namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Life cycle of a download; COMPLETED, CANCELED and FAILED are final states.
    /// </summary>
    public enum DownloadFileStatus
    {
        INITIALIZED,
        PENDING,
        RUNNING,
        PAUSED,
        COMPLETED,
        CANCELED,
        FAILED
    }
}
