/*
 * Downloads a URL's bytes with cookies, progress reporting and cancellation, and separately
 * resolves a file name for a URL.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service
{
    public interface IDownloadService
    {
        Task<byte[]> GetDataAsync(string url, string cookies, IProgress<DownloadProgress> progressReporter, CancellationToken cancellation);

        /// <summary>
        /// Cookies are optional here but must be passed to GetDataAsync.
        /// </summary>
        Task<string> GetFileNameAsync(string url, string cookies = null);
    }
}
