using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.WeShare.Service;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    /// <summary>
    /// Downloads a document (a legal PDF of the profile menu) with its progress, saves it to the
    /// download folder and opens it; OnDocumentOpened then lets the page close.
    /// </summary>
    public class WSDownloadViewModel : WSBaseViewModel
    {
        private readonly IDownloadService downloadService = DependencyService.Get<IDownloadService>();
        private readonly DownloadItem downloadItem;

        private DownloadItemProgress downloadItemProgress;
        private bool downloadError;

        public DownloadItemProgress DownloadItemProgress
        {
            get => downloadItemProgress;
            set => SetProperty(ref downloadItemProgress, value);
        }

        public bool DownloadError
        {
            get => downloadError;
            set => SetProperty(ref downloadError, value);
        }

        /// <summary>
        /// Whether the document viewer opens as a modal.
        /// </summary>
        public bool IsModal { get; set; }

        public event EventHandler OnDocumentOpened;

        public WSDownloadViewModel(DownloadItem downloadItem)
        {
            this.downloadItem = downloadItem;
            Title = downloadItem.FileName;
            DownloadItemProgress = new DownloadItemProgress { DownloadText = downloadItem.FileName };
        }

        /// <summary>
        /// A cancelled download (the page's cancel button) ends quietly; any other failure shows
        /// the error view.
        /// </summary>
        public async Task InitializeAsync(CancellationToken cancellationToken)
        {
            try
            {
                var progress = new Progress<DownloadProgress>(p => DownloadItemProgress.Percentage = p.PercentComplete / 100d);
                var data = await downloadService.GetDataAsync(downloadItem.Url, progress, cancellationToken);

                var filePath = DependencyService.Get<IPlatformService>().GetDownloadPath(downloadItem.FileName);
                File.WriteAllBytes(filePath, data);
                DownloadItemProgress.IsCompleted = true;

                DependencyService.Get<IPdfViewerService>().View(filePath, IsModal);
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
