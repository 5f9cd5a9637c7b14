/*
 * Shows a PDF delivered as Base64 text. The text is decoded, written to a file in the cache
 * directory, and then opened with the PDF viewer service on the main thread.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;

using System.Threading.Tasks;

using Xamarin.Forms;

namespace Brarovo.Solrivik.Utils
{
    public class OpenPdFromBase64Callback : IWebCallback
    {
        private string base64;

        public OpenPdFromBase64Callback()
        {
        }

        public OpenPdFromBase64Callback(string base64)
        {
            this.base64 = base64;
        }

        public string Identifier => "OpenPdfFromBase64";

        public System.Action<object> Action => (object data) =>
        {
            // The task is started and not awaited, so Action returns before the file is written or
            // shown.
            OpenPdfAsync(data).ConfigureAwait(false);
        };

        private async Task OpenPdfAsync(object data)
        {

            if (data != null)
            {
                base64 = data.ToString();
            }
            // The file name is fixed, so each call overwrites the previous PDF.
            string path = System.IO.Path.Combine(PlatformService.GetCachePath(), "downloadedPdf.pdf");
            
            await DependencyService.Get<IStorageService>().SaveDataAsync(path, System.Convert.FromBase64String(base64));
            IPdfViewerService pdfViewerService = DependencyService.Get<IPdfViewerService>();
            
            Device.BeginInvokeOnMainThread(() =>
            {
                pdfViewerService.View(path, true);
            });
        }
    }
}
