/*
 * Thin wrapper over BaseServiceDecorator that fixes the ServiceConfiguration for file downloads.
 * Both calls turn off the loading overlay, turn on the Android authentication-redirect fix and
 * pass the caller's cookies through.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    public class DownloadService : BaseServiceDecorator, IDownloadService
    {
        public Task<byte[]> GetDataAsync(string url, string cookies, IProgress<DownloadProgress> progressReporter, CancellationToken cancellation)
        {
            // The byte download runs with retry, popups and exception handling all turned off,
            // honours the caller's cancellation token and sends progress to the given reporter.
            return base.GetDataAsync(url, new ServiceConfiguration {
                LoadingOverlay              = false,
                CancellationToken           = cancellation,
                RetryModal                  = false,
                RetryToast                  = false,
                AvoidPopupException         = true,
                AvoidExceptionHandling      = true,
                FixAndroidAuthenticationRedirects = true,
                Cookies = cookies
                
                
            }, progressReporter);
        }   

        public Task<string> GetFileNameAsync(string url, string cookies = null)
        {
            // The file-name lookup sets only the overlay, the redirect fix and the cookies, so
            // retry and error handling stay at their defaults and the call has no cancellation
            // token.
            return base.GetFileNameAsync(url, new ServiceConfiguration
            {
                LoadingOverlay = false,
                FixAndroidAuthenticationRedirects = true,
                Cookies = cookies
            });
        }
    }
}
