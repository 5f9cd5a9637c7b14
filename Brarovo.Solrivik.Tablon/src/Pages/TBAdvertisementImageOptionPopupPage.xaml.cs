/*
 * Shows a popup that lets the user pick the gallery or the camera as an image source. Before
 * invoking the matching callback on the supplied delegate, it checks the platform permission. The
 * hardware back button is disabled.
 */
using Brarovo.Solrivik.Comun.Services;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace Brarovo.Solrivik.Tablon.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TBAdvertisementImageOptionPopupPage : PopupPage
    {
        TBAdvertisementImageOptionDelegate optionDelegate;

        public TBAdvertisementImageOptionPopupPage(TBAdvertisementImageOptionDelegate form)
        {
            InitializeComponent();
            optionDelegate = form;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the hardware back button does not close
            // the popup.
            return true;
        }
        void OnImageGalleryClicked(object sender, EventArgs e)
        {
            // The task is not awaited, so the click handler returns at once while the permission
            // prompt runs.
            ImageGalleryClicked().ConfigureAwait(false);
        }

        async System.Threading.Tasks.Task ImageGalleryClicked()
        {
            // Only Android SDK 33 or newer requests the media-read permission. Other platforms
            // start as false so they reach the fallback below.
            var isAccepted = Device.RuntimePlatform == "Android" && PlatformService.AndroidSDKVersion >= 33 ? await DependencyService.Get< IReadMediaPermission>().RequestAsync() == PermissionStatus.Granted : false;
            if (!isAccepted)
            {
                // If the media-read permission is denied on Android 33 or newer, it stays denied,
                // because this branch excludes that case.
                if (Device.RuntimePlatform == "iOS" || Device.RuntimePlatform == "Android" && PlatformService.AndroidSDKVersion < 33)
                {
                    isAccepted = await DependencyService.Get<IPlatformService>().CheckReadExternalStoragePermissions();
                }
            }
            // On denial nothing happens and the popup stays open.
            if (isAccepted)optionDelegate.ImageGalleryClicked.Invoke();
        }
        void OnCameraClicked(object sender, EventArgs e)
        {
            CameraClicked().ConfigureAwait(false);
        }

        async System.Threading.Tasks.Task CameraClicked()
        {
            if (await DependencyService.Get<IPlatformService>().CheckCameraPermission())optionDelegate.CameraClicked.Invoke();
            
        }
    }
}
