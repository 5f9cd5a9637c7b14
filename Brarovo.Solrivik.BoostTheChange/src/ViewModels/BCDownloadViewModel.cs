/*
 * Downloads one document into a fixed folder under the personal folder. It streams the body to
 * disk while updating the bound progress, then asks the platform to open the file. The page must
 * call InitializeAsync and may cancel it with its token. Completion raises OnDocumentOpened; a
 * failure sets DownloadError, while cancellation ends quietly.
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

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    /// <summary>
    /// Downloads a document to the device, showing its progress, then opens it.
    /// </summary>
    public class BCDownloadViewModel : BCBaseViewModel
    {
        private static readonly IHttpClientFactory httpClientFactory = new HttpClientFactory();

        private readonly DownloadItem downloadItem;
        private bool downloadError;
        private DownloadItemProgress downloadItemProgress = new DownloadItemProgress();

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

        public BCDownloadViewModel(DownloadItem downloadItem)
        {
            this.downloadItem = downloadItem;
            DownloadItemProgress.DownloadText = TextResources.is_downloading_file;
        }

        /// <summary>
        /// A null download item throws inside the try, so it ends with DownloadError set, not with
        /// an exception to the caller.
        /// </summary>
        public async Task InitializeAsync(CancellationToken cancellationToken)
        {
            try
            {
                DownloadError = false;
                // With FileName "a.pdf" the path is Personal/BoostTheChange/Documents/a.pdf; with
                // no name, a new GUID becomes the file name.
                string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "BoostTheChange", "Documents", downloadItem.FileName ?? Guid.NewGuid().ToString());
                // Creates the whole folder chain, and does nothing when it already exists.
                Directory.CreateDirectory(Path.GetDirectoryName(filePath));

                using (HttpClient client = httpClientFactory.Default())
                using (HttpResponseMessage response = await client.GetAsync(downloadItem.Url, HttpCompletionOption.ResponseHeadersRead, cancellationToken))
                {
                    response.EnsureSuccessStatusCode();
                    // Null when the server sends no length; progress then stays at its earlier
                    // value until the end.
                    long? total = response.Content.Headers.ContentLength;

                    using (Stream input = await response.Content.ReadAsStreamAsync())
                    using (FileStream output = File.Create(filePath))
                    {
                        byte[] buffer = new byte[81920];
                        long written = 0;
                        int read;
                        while ((read = await input.ReadAsync(buffer, 0, buffer.Length, cancellationToken)) > 0)
                        {
                            await output.WriteAsync(buffer, 0, read, cancellationToken);
                            written += read;
                            // A null or zero total fails this test, which keeps the division away
                            // from zero. With a total of 163840, after 40960 bytes the percentage
                            // is 0.25.
                            if (total > 0)
                            {
                                DownloadItemProgress.Percentage = (double)written / total.Value;
                            }
                        }
                    }
                }

                // Set explicitly, so a download of unknown length still shows as complete.
                DownloadItemProgress.Percentage = 1;
                DownloadItemProgress.IsCompleted = true;
                await PlatformService.OpenFileAsync(filePath);
                // Raised only after the platform open call returns without throwing.
                OnDocumentOpened?.Invoke(this, EventArgs.Empty);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
                DownloadError = true;
            }
        }
    }
}
