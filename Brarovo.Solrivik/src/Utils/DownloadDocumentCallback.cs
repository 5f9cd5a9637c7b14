using System;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Utils
{
    /// <summary>
    /// Downloads a document of web content in the download page, over the current page; the file
    /// name is the last part of the document's path.
    /// </summary>
    public class DownloadDocumentCallback : IWebCallback
    {
        private readonly DownloadItem downloadItem;
        private readonly bool shareAfterDownload;

        public DownloadDocumentCallback()
        {
        }

        public DownloadDocumentCallback(string url, bool shareAfterDownload) : this(new DownloadItem(new Uri(url).AbsolutePath, url), shareAfterDownload)
        {
        }

        public DownloadDocumentCallback(DownloadItem downloadItem, bool shareAfterDownload)
        {
            this.downloadItem = downloadItem;
            this.shareAfterDownload = shareAfterDownload;
        }

        public string Identifier => CallbackConstants.DownloadDocument;

        public Action<object> Action => DownloadDocument;

        private void DownloadDocument(object data)
        {
            var downloadPage = new DownloadPage
            {
                BindingContext = new DownloadViewModel(downloadItem, shareAfterDownload)
            };
            RootPage.Instance().ShowModalAsync(downloadPage).ConfigureAwait(false);
        }
    }
}
