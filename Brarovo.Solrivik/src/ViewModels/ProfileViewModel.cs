/*
 * Backs a user profile screen. It reads the logged-in user from stored preferences, loads a menu
 * from the menu service, and lets the user change their photo, toggle an admin preference,
 * refresh, open menu entries or log out. Init starts a single load, and RefreshAsync repeats that
 * load with invalidateCache set. A photo change runs through an action sheet, then the camera or
 * gallery picker, then the cropper and the upload. After that, the new URL is written back into
 * the stored login data and read again. Several async methods are started without being awaited
 * and catch and log their own exceptions.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Service.Services;
using Brarovo.Solrivik.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class ProfileViewModel : BaseViewModel
    {
        /// <summary>
        /// Each service is resolved once per view model instance, when its fields are initialized.
        /// </summary>
        readonly IUserPhotoService userPhotoService = DependencyService.Get<IUserPhotoService>();
        readonly ILoginService loginService = DependencyService.Get<ILoginService>();
        readonly IPlatformService platformService = DependencyService.Get<IPlatformService>();
        readonly IPicturePickerService picturePickerService = DependencyService.Get<IPicturePickerService>();
        readonly IImageService imageService = DependencyService.Get<IImageService>();

        readonly IMenuService menuService = DependencyService.Get<IMenuService>();

        bool hasBeenInitialized;
        /// <summary>
        /// Set to true on the first refresh and never cleared here, so every menu load after the
        /// first refresh passes true to GetProfileMenu.
        /// </summary>
        bool invalidateCache;
        bool isRefreshing;
        User user;
        ImageSource userProfileImageSource;
        ImageSource backgroundProfileImageSource;
        ObservableCollection<ProfileMenuItem> profileMenuItems;
        bool hasOptionUserAdmin;
        bool isUserAdmin;

        public ProfileViewModel() : base(null)
        {
            RefreshCommand = new Command(RefreshCommandHandler);
            LogoutCommand = new Command(LogoutCommandHandler);
            ProfileImageCommand = new Command(ProfileImageCommandHandler);
            ProfileMenuItemTappedCommand = new Command<ProfileMenuItem>(ProfileMenuItemTappedCommandHandler);
        }

        public ICommand RefreshCommand { get; }

        public ICommand LogoutCommand { get; }

        public ICommand ProfileImageCommand { get; }

        public ICommand ProfileMenuItemTappedCommand { get; }

        public bool IsRefreshing
        {
            get => isRefreshing;
            set => SetProperty(ref isRefreshing, value);
        }

        public User User
        {
            get => user;
            set => SetProperty(ref user, value);
        }

        public ImageSource UserProfileImageSource
        {
            get => userProfileImageSource;
            set => SetProperty(ref userProfileImageSource, value);
        }

        public ImageSource BackgroundProfileImageSource
        {
            get => backgroundProfileImageSource;
            set => SetProperty(ref backgroundProfileImageSource, value);
        }

        public ObservableCollection<ProfileMenuItem> ProfileMenuItems
        {
            get => profileMenuItems;
            set => SetProperty(ref profileMenuItems, value);
        }

        public bool HasOptionUserAdmin
        {
            get => hasOptionUserAdmin;
            set => SetProperty(ref hasOptionUserAdmin, value);
        }

        /// <summary>
        /// The setter forwards every assignment to the user service, even when SetProperty finds
        /// the value unchanged. That includes RefreshUserData writing back the value it just read.
        /// </summary>
        public bool IsUserAdmin
        {
            get => isUserAdmin;
            set
            {
                SetProperty(ref isUserAdmin, value);
                UpdateUserAdminPreference(value);
            }
        }

        public string Version => string.Format(TextResources.profile_version, PlatformService.AppVersion);

        /// <summary>
        /// Init data.
        /// </summary>
        public void Init()
        {
            // The flag is set right after the load is started, not after it finishes, so a second
            // Init during a slow first load does not start another. RefreshUserData runs
            // synchronously inside this call, because LoadDataAsync only yields at its first
            // await.
            if (!hasBeenInitialized)
            {
                LoadDataAsync().ConfigureAwait(false);
                hasBeenInitialized = true;
            }
        }

        private async Task LoadDataAsync()
        {
            try
            {
                // Runs before the awaits, so user data is in place while the background image and
                // the menu load concurrently. If it throws, the catch skips both loads and only
                // logs.
                RefreshUserData();
                await Task.WhenAll(RefreshBackgroundProfileImageAsync(), GetProfileMenu());
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task GetProfileMenu()
        {
            try
            {
                // If the factory returns null, the assignments below are skipped and any earlier
                // menu items stay as they are.
                var profileMenu = ProfileMenuItemFactory.Create(await menuService.GetProfileMenu(invalidateCache))?.ToList();
                if (profileMenu != null)
                {
                    // The "/admin" entry becomes a flag instead of a row, matched
                    // case-sensitively. For routes "/a", "/admin" and null, HasOptionUserAdmin
                    // becomes true and the list keeps "/a" and the null-route item.
                    HasOptionUserAdmin = profileMenu.Any(m => m.Route != null && m.Route.Equals("/admin"));
                    ProfileMenuItems = new ObservableCollection<ProfileMenuItem>(profileMenu.Where(m => m.Route == null || !m.Route.Equals("/admin")));
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private void RefreshUserData()
        {
            // The image source is taken from the user field that the User setter has just stored.
            // A user without a photo URL passes null on to RouterUtils.
            User = PreferencesServiceFacade.GetKey<User>(PreferencesServiceFacade.Enviroment, PreferencesKeys.LOGIN_DATA);
            UserProfileImageSource = RouterUtils.GetUrlImageProfile(user?.UrlFoto);
            var profile = Facades.Get<Brarovo.Solrivik.Services.IInetGecoUserService>().AdminProfile;
            if (profile != null)
            {
                // This assignment goes through the IsUserAdmin setter, so the read value is sent
                // straight back through UpdateAdminProfile.
                IsUserAdmin = profile.IsEnabled;
            }
        }

        private async Task RefreshAsync()
        {
            // IsRefreshing is reset after the await. LoadDataAsync catches its own exceptions, so
            // the spinner does not stay on after a failed load.
            invalidateCache = true;
            IsRefreshing = true;
            await LoadDataAsync();
            IsRefreshing = false;
        }

        private async Task RefreshBackgroundProfileImageAsync()
        {
            try
            {
                await Task.Delay(100);
                // A missing "imageBackgroundProfile" entry or a null value throws. The throw is
                // logged, and the previous background image is kept.
                BackgroundProfileImageSource = RouterUtils.GetUriFromPath(ConfigurationFacade.Configuration.General["imageBackgroundProfile"].ToString());
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async Task OpenProfileImageDialogAsync()
        {
            try
            {
                // The returned label is compared with the same resource strings passed in. Cancel
                // or any other result leaves selectImageAction null, and nothing further happens.
                var optionSelected = await AlertUtils.DisplayActionSheet(
                            TextResources.inet_profile_photo_dialog_title,
                            TextResources.cancel,
                            null,
                            TextResources.inet_profile_photo_dialog_take_photo,
                            TextResources.inet_profile_photo_dialog_photo_from_gallery);

                    byte[] newProfileImage = null;
                    Func<Task<byte[]>> selectImageAction = null;

                    if (optionSelected == TextResources.inet_profile_photo_dialog_take_photo)
                    {
                        selectImageAction = ImageFromCameraAsync;
                    }
                    else if (optionSelected == TextResources.inet_profile_photo_dialog_photo_from_gallery)
                    {
                        selectImageAction = ImageFromGalleryAsync;
                    }

                    if (selectImageAction != null)
                    {
                        // Picking, cropping and uploading run in a main-thread callback. This
                        // method returns once the callback is queued, so failures inside it reach
                        // only the inner catch.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            try
                            {
                                newProfileImage = await selectImageAction();
                                UpdateImage(newProfileImage);
                                // The page view is recorded even when picking was cancelled or
                                // denied, because UpdateImage simply ignores null bytes.
                                GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(ConfigurationFacade.Configuration.GoogleAnalytics["pageChangePicture"].ToString(), TextResources.inet_profile_title));
                            }
                            catch (Exception ex)
                            {
                                log.WriteLine(ex);
                            }
                        });
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private void UpdateUserAdminPreference(bool value)
        {
            Facades.Get<Brarovo.Solrivik.Services.IInetGecoUserService>().UpdateAdminProfile(value);
        }

        private async Task<byte[]> ImageFromCameraAsync()
        {
            // A denied permission yields null, which the caller treats as no image chosen.
            if (!await platformService.CheckCameraPermission())
            {
                return null;
            }

            var image = await picturePickerService.GetImageFromCameraAsync();

            return await CropImage(image);
        }

        public async Task<byte[]> ImageFromGalleryAsync()
        {
            if (!await platformService.CheckReadExternalStoragePermissions())
            {
                return null;
            }

            byte[] image = null;
            // The argument 1 is passed to the picker. Only the first returned stream is used, and
            // a null first entry counts the same as no result.
            var result = await picturePickerService.GetImageStreamsAsync(1);
            if (result != null && result.Any() && result.FirstOrDefault() != null)
            {
                image = result.ElementAt(0);
                return await CropImage(image);
            }

            return null;
        }

        private async Task<byte[]> CropImage(byte[] imageAsBytes)
        {
            // Null input skips the cropper, so a cancelled pick never opens the crop page.
            return imageAsBytes == null ? null : await CropperPage.CropImage(imageAsBytes);
        }

        private void UpdateImage(byte[] image)
        {
            if (image != null)
            {
                // Started without awaiting. Upload errors are handled inside
                // UpdateAndRefreshProfilePhoto, which shows its own popup.
                UpdateAndRefreshProfilePhoto(image).ConfigureAwait(false);
            }
        }

        private async Task UpdateAndRefreshProfilePhoto(byte[] imageAsBytes)
        {
            try
            {
                var updatedPhoto = await userPhotoService.UpdateUserPhoto(new UserPhotoRequest(), imageAsBytes, null);
                // The user is re-read from preferences rather than taken from the User property,
                // so the stored copy is the one that gets updated.
                User user = PreferencesServiceFacade.GetKey<User>(PreferencesServiceFacade.Enviroment, PreferencesKeys.LOGIN_DATA);

                // If the backend returns no photo URL, the previous one is kept.
                user.UrlFoto = updatedPhoto?.PhotoMedia?.Url ?? user.UrlFoto;
                // The login data must be saved before RefreshUserData runs, because that method
                // reads it back from preferences to rebuild UserProfileImageSource.
                PreferencesServiceFacade.SetKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.LOGIN_DATA, user);
                // Not awaited, so the reload may still be running while RefreshUserData reads
                // AdminProfile.
                ReloadGecoUser();
                RefreshUserData();
            }
            catch (Exception e)
            {
                log.WriteLine(e);
                // Any failure in the upload or the preference update logs the exception and then
                // shows an info popup containing CHANGE_IMAGE_PROFILE_ERROR.
                await PopupUtils.ShowMessage(
                        Navigation,
                        string.Format(TextResources.popup_title_error_code, CodeError.CHANGE_IMAGE_PROFILE_ERROR),
                        TextResources.inet_profile_popup_error_backend_description,
                        TypePopupEnum.INFO);
            }
        }

        private void ReloadGecoUser()
        {
            Facades.Get<Brarovo.Solrivik.Services.IInetGecoUserService>().ReloadGecoUserAsync().ConfigureAwait(false);
        }

        private async Task NavigateTo(ProfileMenuItem profileMenuItem)
        {
            try
            {
                // A failed navigation, including a null item, is logged and the user stays on the
                // profile screen.
                await Brarovo.Solrivik.Services.NavigationServiceFacade.NavigateAsync(profileMenuItem.ToNavigationProperties());
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private void RefreshCommandHandler()
        {
            // Discards the task. RefreshAsync itself handles errors and resets IsRefreshing.
            RefreshAsync().ConfigureAwait(false);
        }

        private void ProfileMenuItemTappedCommandHandler(ProfileMenuItem profileMenuItem)
        {
            NavigateTo(profileMenuItem).ConfigureAwait(false);
        }

        private void LogoutCommandHandler()
        {
           App.CurrentApp.Logout();
        }

        private void ProfileImageCommandHandler()
        {
            OpenProfileImageDialogAsync().ConfigureAwait(false);
        }
    }
}
