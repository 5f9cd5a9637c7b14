using System;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class IDownloadFileExtensions
    {
        /// <summary>
        /// Indica si se está realizando o no la descarga de un fichero
        /// </summary>
        /// <param name="downloadFile"></param>
        /// <returns></returns>
        public static bool IsDownloading(this IDownloadFile downloadFile)
        {
            if (downloadFile == null)
            {
                return false;
            }

            // NOT_STARTED and DOWNLOADED count as still downloading, and only COMPLETED, ERROR and
            // CANCELABLE end it. A new status must be added to one group or it reaches the throw
            // below.
            switch (downloadFile.Status)
            {
                case DownloadFileStatus.NOT_STARTED:
                case DownloadFileStatus.IN_PROGRESS:
                case DownloadFileStatus.PAUSED:
                case DownloadFileStatus.DOWNLOADED:
                    return true;

                case DownloadFileStatus.COMPLETED:
                case DownloadFileStatus.ERROR:
                case DownloadFileStatus.CANCELABLE:
                    return false;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Indica si está finalizada la descarga de un fichero
        /// </summary>
        /// <param name="downloadFile"></param>
        /// <returns></returns>
        public static bool IsCompleted(this IDownloadFile downloadFile)
        {
            // Only COMPLETED counts; DOWNLOADED does not.
            return downloadFile != null && downloadFile.Status == DownloadFileStatus.COMPLETED;
        }
    }
}
