/*
 * Opens the photo-publishing and data-download pages by pushing each onto a navigation stack, with
 * a newly created view model as its binding context. Before either photo page is pushed, the
 * runtime platform and Android SDK level decide which permission checks run, and the push happens
 * only when those checks pass. Exceptions inside these helpers are caught and passed to
 * logger.WriteLine, so they do not reach the caller.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.InStories.Pages;
using Brarovo.Solrivik.InStories.Services;
using Brarovo.Solrivik.InStories.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.InStories.ContentViews
{
    [XamlFilePath("ContentViews/Navigation/InStoriesNavigationBar.xaml")]
    public partial class InStoriesNavigationBar : Grid
    {
        private async static Task NavigateToPublishChoosePhotoPageAsync(BindableObject bindable)
        {
			try
			{
                InStoriesNavigationBar navigationBar = bindable as InStoriesNavigationBar;

                // Because && binds tighter than ||, Android 33 and above depends only on the
                // read-media permission request, while iOS and older Android depend only on the
                // read-external-storage check. If bindable is not a navigation bar, the cast
                // yields null and nothing is pushed.
                if (navigationBar != null &&
                    (Device.RuntimePlatform == Device.Android && PlatformService.AndroidSDKVersion >= 33 && await DependencyService.Get<IReadMediaPermission>().RequestAsync() == Xamarin.Essentials.PermissionStatus.Granted ||
                    (Device.RuntimePlatform == Device.iOS || (Device.RuntimePlatform == Device.Android && PlatformService.AndroidSDKVersion < 33)) && await PlatformService.CheckReadExternalStoragePermissions()))
                {
                    await navigationBar.NavigationPage.PushAsync(new ISPublishChoosePhotoPage() { BindingContext = new ISPublishChoosePhotoViewModel() });
                }
            }
			catch (Exception ex)
			{
                logger.WriteLine(ex);
            }
        }

        private async static Task NavigateToPublishTakePhotoPageAsync(BindableObject bindable)
        {
            try
            {
                InStoriesNavigationBar navigationBar = bindable as InStoriesNavigationBar;

                // Android 33 and above asks only for the camera permission. iOS and older Android
                // need both the write-storage and camera checks, and the camera check is skipped
                // if the storage check returns false.
                if (navigationBar != null &&
                    (Device.RuntimePlatform == Device.Android && PlatformService.AndroidSDKVersion >= 33 && await Xamarin.Essentials.Permissions.RequestAsync<Xamarin.Essentials.Permissions.Camera>() == Xamarin.Essentials.PermissionStatus.Granted ||
                    (Device.RuntimePlatform == Device.iOS || (Device.RuntimePlatform == Device.Android && PlatformService.AndroidSDKVersion < 33)) && await PlatformService.CheckWriteExternalStoragePermissions() && await PlatformService.CheckCameraPermission()))
                {
                    await navigationBar.NavigationPage.PushAsync(new ISPublishTakePhotoPage() { BindingContext = new ISPublishTakePhotoViewModel() });
                }
            }
            catch (Exception ex)
            {
                logger.WriteLine(ex);
            }
        }

        private async static Task NavigateToDownloadDataPageAsync(INavigation navigation)
        {
            try
            {
                ISDownloadDataViewModelBase downloadDataViewModel;
                // iOS gets its own download view model type, and every other platform uses the
                // default one.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    downloadDataViewModel = new ISDownloadDataViewModelForiOS();
                }
                else
                {
                    downloadDataViewModel = new ISDownloadDataViewModel();
                }
                await navigation.PushAsync(new ISDownloadDataPage() { BindingContext = downloadDataViewModel });
            }
            catch (Exception ex)
            {
                logger.WriteLine(ex);
            }
        }

        public void Close()
        {
            // Passes this bar to the static Close overload.
            Close(this);
        }
    }
}
