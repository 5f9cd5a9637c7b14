/*
 * Opens a ShareItem by trying its custom opener first, then its app URI if the app is installed,
 * then its browser URI.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Service
{
    public class SharingService : ISharingService
    {
        public void Share(ShareItem shareItem)
        {
            if (shareItem == null)
            {
                return;
            }

            // A null delegate counts as false, so items without one fall through; a true result
            // ends sharing before any URI is opened.
            if (shareItem.CustomAppOpening?.Invoke() ?? false)
            {
                return;
            }

            if (shareItem.InstalledAppUri != null && PlatformService.CheckIfAppIsInstalled(shareItem.AppScheme, shareItem.PackageName))
            {
                Device.OpenUri(shareItem.InstalledAppUri);
                return;
            }

            // Reached when there is no app route or the app is missing; a null BrowserUri means
            // nothing is opened.
            if (shareItem.BrowserUri != null)
            {
                Device.OpenUri(shareItem.BrowserUri);
            }
        }
    }
}
