/*
 * Fetches raw bytes and file names for arbitrary URLs. It derives from BaseServiceDecorator
 * directly, so the WeShare PrepareUrl, CheckResponse and header overrides do not apply here.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.WeShare.Service
{
    public class DownloadService : BaseServiceDecorator, IDownloadService
    {
        public Task<byte[]> GetDataAsync(string url, IProgress<DownloadProgress> progressReporter, CancellationToken cancellation)
        {
            // Every download turns off the overlay, the retry modal and toast, popups and
            // exception handling, and forwards the caller's cancellation token and progress
            // reporter.
            return base.GetDataAsync(url, new ServiceConfiguration { LoadingOverlay = false,
                CancellationToken = cancellation, RetryModal = false, RetryToast = false,
                AvoidPopupException = true, AvoidExceptionHandling=true }, progressReporter);
        }

        public Task<string> GetFileNameAsync(string url)
        {
            return base.GetFileNameAsync(url, new ServiceConfiguration() { LoadingOverlay = false });
        }
    }
}
