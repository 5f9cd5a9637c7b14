// Stand-in for the Android head's registrations (its [assembly: Dependency] attributes and MainActivity's
// DependencyService.Register calls): the device side of the interfaces the app resolves, registered before the
// app is created.
using Brarovo.Solrivik.Comun.Factory;
using Brarovo.Solrivik.Comun.Legacy;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Services.Keyboard;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Solrivik.Phone.Droid
{
    static class DeviceServices
    {
        public static void Register()
        {
            DependencyService.Register<IPlatformService, PlatformService>();
            DependencyService.Register<ILocalize, Localize>();
            DependencyService.Register<IPreferencesFactory, PreferencesFactory>();
            DependencyService.Register<ILegacyPreferencesService, LegacyPreferencesService>();
            DependencyService.Register<IStorageService, Brarovo.Solrivik.Droid.Services.StorageService>();
            DependencyService.Register<INativeLogService, Brarovo.Solrivik.Droid.Services.NativeLogService>();
            DependencyService.Register<INativeCredentialService, Brarovo.Solrivik.Droid.Services.NativeCredentialStorageService>();
            DependencyService.Register<IFaceIdService, Brarovo.Solrivik.Droid.Services.FaceIdService>();
            DependencyService.Register<ISHA3Service, Brarovo.Solrivik.Droid.Legacy.SHA3Service>();
            DependencyService.Register<IPicturePickerService, PicturePickerService>();
            DependencyService.Register<IImageStoredService, ImageStoredService>();
            DependencyService.Register<IImageService, ImageService>();
            DependencyService.Register<IImageViewerService, ImageViewerService>();
            DependencyService.Register<IPdfViewerService, PdfViewerService>();
            DependencyService.Register<IKeyboardService, KeyboardService>();
            DependencyService.Register<IDeviceOrientationService, DeviceOrientationService>();
            DependencyService.Register<IAudioPlayer, AudioPlayerService>();
            DependencyService.Register<IViewCoordinatesService, ViewCoordinatesService>();
            DependencyService.Register<IGoogleAnalyticsService, GoogleAnalyticsService>();
            DependencyService.Register<ITextMeter, TextMeter>();
            DependencyService.Register<IFontUtils, FontUtils>();
            DependencyService.Register<IReadMediaPermission, ReadMediaPermission>();
            DependencyService.Register<IStatusBarStyleManager, StatusBarStyleManager>();
            DependencyService.Register<Brarovo.Solrivik.Services.IPassbookHelpers, PassbookHelpers>();
            DependencyService.Register<Brarovo.Solrivik.Service.IAlbeVioService, AlbeVioService>();
            DependencyService.Register<ISharedImageService, SharedImageService>();
            DependencyService.Register<IDownloadManager, DownloadManager>();
            DependencyService.Register<ISolviTroService, SolviTroService>();
        }
    }
}
