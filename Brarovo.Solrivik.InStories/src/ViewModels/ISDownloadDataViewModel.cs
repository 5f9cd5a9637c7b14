/*
 * Offers an export action for InStories data. A command opens an action sheet with two options:
 * share the data URL as text, or download it through the shared DownloadManager. Before
 * downloading, it decides whether writing is allowed, asking for storage permission when needed.
 * Only when writing is allowed does it point the manager's file naming at a profile file path.
 */
using System;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.InStories.Utils;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    public class ISDownloadDataViewModel : ISDownloadDataViewModelBase
    {
        public ISDownloadDataViewModel () : base()
        {
            DownloadDataCommand = new Command (DownloadDataCommandHandler);
        }

        private async Task ShareDataLinkAsync ()
        {
            var urlToShare = RouterUtils.GetDownloadInStoriesDataUrl(SiteHeadersGlobals.InstoriesValue);

            await Comun.Services.PlatformService.ShareText(TextResources.is_export, urlToShare);
        }

        private async Task OpenDownloadDataOptionsAlertAsync ()
        {
            var result = await AlertUtils.DisplayActionSheet (TextResources.is_export,
                                                                     null,
                                                                     null,
                                                                     new string[] { TextResources.is_share_data, TextResources.is_download_data });

            // The action sheet returns the chosen button's localized text, so it is compared
            // against the same resources; any other result, such as dismissal, does nothing.
            if (result == TextResources.is_share_data) {
                await ShareDataLinkAsync ();
            } else if (result == TextResources.is_download_data) {
                await DownloadData ();
            } else {
                return;
            }
        }

        private async Task DownloadData ()
        {
            var urlToDowload = RouterUtils.GetDownloadInStoriesDataUrl(SiteHeadersGlobals.InstoriesValue);
            var downloadFile = CreateDownloadFile ();
            // Android at SDK 33 or above skips the prompt, e.g. SDK 34 gives !(34 < 33) = true;
            // other platforms or older Android ask for permission.
            bool canWrite = "Android" == Device.RuntimePlatform && !(Comun.Services.PlatformService.AndroidSDKVersion < 33);
            if (!canWrite) {
                canWrite = await Comun.Services.PlatformService.CheckWriteExternalStoragePermissions ();
            }

            if (canWrite)
            {
                DownloadManager.Current.PathNameForDownloadedFile = (IDownloadFile df) => DownloadProfileUtils.CreateProfileFilePath ();
            }

            // The download starts even when writing is not allowed; in that case the path function
            // is left as it was.
            DownloadManager.Current.Start (downloadFile, true);
        }


        void DownloadDataCommandHandler ()
        {
            // The command handler is synchronous, so the task is started and not awaited.
            OpenDownloadDataOptionsAlertAsync ().ConfigureAwait (false);
        }
    }
}
