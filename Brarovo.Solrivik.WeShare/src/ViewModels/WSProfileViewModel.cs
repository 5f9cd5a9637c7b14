/*
 * Backs the profile screen: it loads the user and then the profile menu once at construction,
 * navigates to a tapped menu item's page, and opens a profile-image popup on edit. The popup page
 * and its view model are created on first use and reused afterwards, with only the photo
 * refreshed. The popup's AccessInetProfile event routes back here to open a profile page through
 * IPageService.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.Model;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.Service;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    public class WSProfileViewModel : WSBaseViewModel
    {
        #region DependencyInjection

        /// <summary>
        /// Both services are resolved from DependencyService's global instances when this view
        /// model is constructed.
        /// </summary>
        readonly IPageFactory pageFactory = DependencyService.Get<IPageFactory>(DependencyFetchTarget.GlobalInstance);
        Service.IConfigurationService configurationService = DependencyService.Get<Service.IConfigurationService>(DependencyFetchTarget.GlobalInstance);

        #endregion DependencyInjection

        #region Private fields

        /// <summary>
        /// Created lazily by EditProfileCommandHandler and kept afterwards, so the popup and its
        /// event subscription are built only once.
        /// </summary>
        ImageProfilePopupPage imageProfilePopupPage;

        ImageProfilePopupViewModel imageProfilePopupViewModel;

        WeshareUserItem user;

        ObservableCollection<ProfileMenuItem> profileMenuItems;

        #endregion Private fields

        #region Commands

        public ICommand EditProfileCommand { get; }

        public ICommand ProfileMenuItemTappedCommand { get; }  

        #endregion Commands

        #region Public properties

        public WeshareUserItem User
        {
            get { return user; }
            set { SetProperty(ref user, value); }
        }

        public ObservableCollection<ProfileMenuItem> ProfileMenuItems
        {
            get { return profileMenuItems; }
            set { SetProperty(ref profileMenuItems, value); }
        }

        #endregion Public properties

        #region Constructors

        public WSProfileViewModel()
        {
            EditProfileCommand = new Command(EditProfileCommandHandler);

            ProfileMenuItemTappedCommand = new Command<ProfileMenuItem>(ProfileMenuItemTappedCommandHandler);

            // Fire-and-forget; User and ProfileMenuItems stay null until loading completes, and
            // EditProfileCommand opens the popup without a photo while User is null.
            InitAsync().ConfigureAwait(false);
        }

        private async Task InitAsync()
        {
            try
            {
                var weshareUser = await configurationService.GetUserDataAsync();
                User = new WeshareUserItem(weshareUser);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
            // Called outside the try, so the menu still loads when loading user data fails.
            await GetProfileMenu();
        }
        #endregion Constructors

        #region Functions

        private async Task GetProfileMenu()
        {
            try
            {
                var profileMenu = await ProfileMenuItemFactory.Create();
                
                // A null menu leaves ProfileMenuItems unchanged, which on first load means it
                // stays null.
                if(profileMenu != null)
                {
                    ProfileMenuItems = new ObservableCollection<ProfileMenuItem>(profileMenu);
                }

            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }
        
        /// <summary>
        /// Runs synchronously; any exception from the page service or the page factory is logged
        /// instead of propagated.
        /// </summary>
        private void NavigateToInetProfilePageAsync()
        {
            try
            {
                Facades.Get<IPageService>().OpenInet(false, pageFactory.CreateProfilePage());
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private void NavigateTo(ProfileMenuItem profileMenuItem)
        {
            try
            {
                // A null menu item throws inside the try and is only logged.
                WSRootPage.NavigateTo(profileMenuItem.Page, profileMenuItem.Parameters, true);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        #endregion Functions

        #region Handlers

        private void EditProfileCommandHandler()
        {
            // The first call builds the view model, subscribes to AccessInetProfile and creates
            // the page; later calls only refresh Image from the current User, so the handler is
            // never attached twice.
            if (imageProfilePopupPage == null)
            {
                imageProfilePopupViewModel = new ImageProfilePopupViewModel
                {
                    Image = User?.Photo
                };

                imageProfilePopupViewModel.AccessInetProfile += AccessInetProfile;

                imageProfilePopupPage = new ImageProfilePopupPage()
                {
                    BindingContext = imageProfilePopupViewModel
                };
            }
            else
            {
                imageProfilePopupViewModel.Image = User?.Photo;

                imageProfilePopupPage.BindingContext = imageProfilePopupViewModel;
            }

            // The push is not awaited, and every edit reuses the same page instance.
            Navigation.PushPopupAsync(imageProfilePopupPage).ConfigureAwait(false);
        }

        /// <summary>
        /// Raised through the popup view model's OnAccessInetProfile; opens the profile page.
        /// </summary>
        private void AccessInetProfile(object sender, EventArgs e)
        {
            NavigateToInetProfilePageAsync();
        }

        private void ProfileMenuItemTappedCommandHandler(ProfileMenuItem profileMenuItem)
        {
            NavigateTo(profileMenuItem);
        }
        #endregion Handlers
    }
}
