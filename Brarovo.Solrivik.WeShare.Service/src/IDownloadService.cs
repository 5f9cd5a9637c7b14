using Brarovo.Solrivik.Comun.Model;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.WeShare.Service
{
    /// <summary>
    /// Downloads whole files into memory as a byte array.
    /// </summary>
    public interface IDownloadService
    {
        /// <summary>
        /// Download data of a url
        /// </summary>
        /// <param name="url">Url to download</param>
        /// <param name="progressReporter">Service to report progress</param>
        /// <param name="cancellation">Handle the cancellation</param>
        Task<byte[]> GetDataAsync(string url, System.IProgress<DownloadProgress> progressReporter, System.Threading.CancellationToken cancellation);

        /// <summary>
        /// Get file name from url
        /// </summary>
        /// <param name="url">Url to download</param>
        Task<string> GetFileNameAsync(string url);
    }
}
