/*
 * Downloads one item's Url into a file under the personal folder's "Documents" directory,
 * streaming it in chunks and updating DownloadItemProgress as bytes arrive, then hands the file to
 * the platform to open or to share and raises OnDocumentOpened. The page calls InitializeAsync
 * with a cancellation token. Cancelling ends it silently, while any other failure is logged and
 * sets DownloadError for the view to show.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Factory;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.ViewModels;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// Downloads a document (legal terms, board and offer attachments, infographic documents) to
    /// the device with its progress, then opens it, or shares it when shareAfterDownload is set.
    /// </summary>
    public class DownloadViewModel : BaseViewModel
    {
        /// <summary>
        /// Static, so every instance asks the same factory for its client instead of building one
        /// per download.
        /// </summary>
        static readonly IHttpClientFactory httpClientFactory = new HttpClientFactory();

        readonly DownloadItem downloadItem;
        readonly bool shareAfterDownload;
        bool downloadError;
        /// <summary>
        /// A fresh progress object per instance; the constructor sets its text before any download
        /// starts.
        /// </summary>
        DownloadItemProgress downloadItemProgress = new DownloadItemProgress();

        public DownloadViewModel(DownloadItem downloadItem, bool shareAfterDownload = false) : base(null)
        {
            this.downloadItem = downloadItem;
            this.shareAfterDownload = shareAfterDownload;
            // With a null item the title stays null, and InitializeAsync then fails on
            // downloadItem.FileName and ends up in the general catch, which sets DownloadError.
            Title = downloadItem?.Title;
            DownloadItemProgress.DownloadText = TextResources.is_downloading_file;
        }

        public bool DownloadError
        {
            get => downloadError;
            set => SetProperty(ref downloadError, value);
        }

        public DownloadItemProgress DownloadItemProgress
        {
            get => downloadItemProgress;
            set => SetProperty(ref downloadItemProgress, value);
        }

        /// <summary>
        /// Raised once the document has been handed to the device.
        /// </summary>
        public event EventHandler OnDocumentOpened;

        public async Task InitializeAsync(CancellationToken cancellationToken)
        {
            try
            {
                // Cleared first so that calling InitializeAsync again after a failure starts
                // without the old error showing.
                DownloadError = false;
                // Without a file name a new GUID string becomes the name, so each such download
                // gets its own file with no extension.
                var filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Documents", downloadItem.FileName ?? Guid.NewGuid().ToString());
                // File.Create does not create missing folders, and CreateDirectory does nothing
                // when the folder already exists, so this is needed on the first download only.
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));

                // The client is the factory's shared one: it is not disposed here.
                var client = httpClientFactory.Default();
                // ResponseHeadersRead returns as soon as the headers arrive, so the body is read
                // below as a stream rather than buffered whole, which is what lets progress move
                // during the download.
                using (var response = await client.GetAsync(downloadItem.Url, HttpCompletionOption.ResponseHeadersRead, cancellationToken))
                {
                    // A non-success status throws HttpRequestException here, which the general
                    // catch turns into DownloadError.
                    response.EnsureSuccessStatusCode();
                    // Null when the server sends no Content-Length; progress then stays where it
                    // was until the final value below.
                    var total = response.Content.Headers.ContentLength;

                    using (var input = await response.Content.ReadAsStreamAsync())
                    using (var output = File.Create(filePath))
                    {
                        var buffer = new byte[81920];
                        long written = 0;
                        int read;
                        while ((read = await input.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) > 0)
                        {
                            await output.WriteAsync(buffer, 0, read, cancellationToken);
                            written += read;
                            // A lifted comparison: a null total is not greater than 0, which skips
                            // the division. For example, 40960 bytes written of a total of 163840
                            // gives 0.25.
                            if (total > 0)
                            {
                                DownloadItemProgress.Percentage = (double)written / total.Value;
                            }
                        }
                    }
                }

                // Set to 1 even when the length was unknown, so the view always ends at complete.
                DownloadItemProgress.Percentage = 1;
                DownloadItemProgress.IsCompleted = true;

                if (shareAfterDownload)
                {
                    await PlatformService.ShareFile(filePath);
                }
                else
                {
                    await PlatformService.OpenFileAsync(filePath);
                }

                // Reached only when opening or sharing returned without throwing.
                OnDocumentOpened?.Invoke(this, EventArgs.Empty);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // Cancellation is caught just above, so only other failures reach here and flag
                // the error.
                log.WriteLine(ex);
                DownloadError = true;
            }
        }
    }
}
