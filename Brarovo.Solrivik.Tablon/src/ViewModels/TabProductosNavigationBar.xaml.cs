/*
 * Serves three forms from one view model: contacting the advertiser, reporting an advertisement
 * and sharing it with a friend. Init chooses the form and sets the visibility flags and localized
 * texts. The send command validates the bound input controls, calls the matching service method
 * with the comment and current language, then shows a success or error popup. Validate reads
 * EmailFriendEntry, CommentEditor and LegalConditionsLink, so these must be assigned before the
 * send command runs.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Pages;
using Brarovo.Solrivik.Tablon.Utils;
using Rg.Plugins.Popup.Services;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Tablon.ViewModels
{
    public class TBContactCustomViewModel : TBBaseViewModel
    {

        public ContentViews.TBEntry EmailFriendEntry { get; set; }
        public ContentViews.TBEditor CommentEditor { get; set; }
        public ContentViews.TBCheckbox LegalConditionsLink { get; set; }
        /// <summary>
        /// Set by Init; decides which service call the send command makes.
        /// </summary>
        public PageType PageType { get; set; }

        #region Private Variables
        private string idAnnoun;
        private string titleAnnoun;
        private string descriptionAnnoun;
        private string comment;
        private string email;
        private readonly Service.IAdvertisementService advertisementService =
            DependencyService.Get<Service.IAdvertisementService>();
        private bool emailFriendEntryVisible;
        private bool advertisementShareVisible;
        private bool advertisementVisible;
        private string advertisementText;
        private string navigationBarTitle;
        #endregion

        #region Public properties

        public string Comment
        {
            get => comment;
            set => SetProperty(ref comment, value);
        }

        public string Email
        {
            get => email;
            set => SetProperty(ref email, value);
        }

        /// <summary>
        /// Prefers the title and falls back to the description when the title is null, empty or
        /// whitespace. With title " " and description "Flat", Header is "Flat".
        /// </summary>
        public string Header
        {
            get
            {
                if (string.IsNullOrWhiteSpace(titleAnnoun))
                {
                    return descriptionAnnoun;
                }

                return titleAnnoun;
            }
        }

        public bool EmailFriendEntryVisible
        {
            get => emailFriendEntryVisible;
            set => SetProperty(ref emailFriendEntryVisible, value);
        }

        public bool AdvertisementShareVisible
        {
            get => advertisementShareVisible;
            set => SetProperty(ref advertisementShareVisible, value);
        }

        public bool AdvertisementVisible
        {
            get => advertisementVisible;
            set => SetProperty(ref advertisementVisible, value);
        }

        public string AdvertisementText
        {
            get => advertisementText;
            set => SetProperty(ref advertisementText, value);
        }

        public string NavigationBarTitle
        {
            get => navigationBarTitle;
            set => SetProperty(ref navigationBarTitle, value);
        }

        public ICommand SendCommand
        {
            get => sendCommand;
            set => SetProperty(ref sendCommand, value);
        }

        #endregion

        #region Commands

        private ICommand sendCommand;

        #endregion

        #region Constructors

        public TBContactCustomViewModel(string id, string title, string description)
        {
            this.idAnnoun = id;
            this.titleAnnoun = title;
            this.descriptionAnnoun = description;

            SendCommand = new Command(SendCommandHandler);
        }

        /// <summary>
        /// Used when there is no description, so Header becomes an empty string when the title is
        /// blank.
        /// </summary>
        public TBContactCustomViewModel(string id, string title) : this(id, title, "")
        {
        }

        #endregion

        #region Install and initialization

        public void Init(PageType pageType)
        {
            PageType = pageType;
            // Shared shows the friend email entry and the share block, while Contact and Report
            // show the advertisement block instead. Any other type leaves all three hidden.
            EmailFriendEntryVisible = pageType == PageType.Shared;
            AdvertisementShareVisible = pageType == PageType.Shared;
            AdvertisementVisible = pageType == PageType.Contact || pageType == PageType.Report;

            // Shared sets only the title and leaves AdvertisementText as it was; other page types
            // set no texts at all.
            switch (pageType)
            {
                case var type when type == PageType.Contact:
                    AdvertisementText = TextResources.tda_advertisement_actions_contact_dialog;
                    NavigationBarTitle = TextResources.tda_menu_contact;
                    break;

                case var type when type == PageType.Report:
                    AdvertisementText = TextResources.tda_advertisement_actions_report_dialog;
                    NavigationBarTitle = TextResources.tda_advertisement_actions_report_title.ToUpperCase();
                    break;

                case var type when type == PageType.Shared:
                    NavigationBarTitle = TextResources.tda_advertisement_actions_share_title;
                    break;
            }
        }

        #endregion

        #region Api methods

        /// <summary>
        /// Returns true once the service call completes. Only TablonException becomes false; other
        /// exceptions reach SendCommandHandlerAsync, which logs them without showing a popup.
        /// </summary>
        public async Task<bool> SendContact()
        {
            try
            {

                // The language sent is the two-letter code of the current culture, for example
                // "es" under Spanish settings.
                await advertisementService.SendContact(idAnnoun, new Service.Model.Contact
                {
                    Comment = Comment,
                    Language = CultureInfo.CurrentCulture.TwoLetterISOLanguageName
                });

                return true;
            }
            catch (Comun.Exceptions.TablonException e)
            {
                log.WriteLine(e.Message);
                return false;
            }
        }

        public async Task<bool> SendShared()
        {
            try
            {

                // Unlike the other two forms, sharing also sends the friend's email.
                await advertisementService.SendShared(idAnnoun, new Service.Model.Shared
                {
                    Email = Email,
                    Comment = Comment,
                    Language = CultureInfo.CurrentCulture.TwoLetterISOLanguageName
                });

                return true;
            }
            catch (Comun.Exceptions.TablonException e)
            {
                log.WriteLine(e.Message);
                return false;
            }
        }

        public async Task<bool> SendReport()
        {
            try
            {

                // Reports reuse the Contact payload shape but go through SendReport.
                await advertisementService.SendReport(idAnnoun, new Service.Model.Contact
                {
                    Comment = Comment,
                    Language = CultureInfo.CurrentCulture.TwoLetterISOLanguageName
                });

                return true;
            }
            catch (Comun.Exceptions.TablonException e)
            {
                log.WriteLine(e.Message);
                return false;
            }
        }

        #endregion

        #region Private methods

        private bool Validate()
        {
            var valid = true;


            // The email is checked only when its entry is visible.
            if (EmailFriendEntry.IsVisible &&
                !EmailFriendEntry.Validate())
            {
                valid = false;
            }


            // There is no early exit: every validator runs even after one has failed.
            if (!CommentEditor.Validate())
            {
                valid = false;
            }

            if (!LegalConditionsLink.Validate())
            {
                valid = false;
            }


            return valid;
        }


        private void SendCommandHandler()
        {
            // Starts the send without waiting for it; exceptions are logged inside
            // SendCommandHandlerAsync.
            SendCommandHandlerAsync()
                .ConfigureAwait(false);
        }


        private async Task SendCommandHandlerAsync()
        {
            try
            {
                // Nothing is sent when validation fails or when PageType is none of the three
                // handled types.
                if (Validate())
                {
                    if (PageType == PageType.Shared)
                    {
                        ShowResult(await SendShared());
                    }
                    else if (PageType == PageType.Report)
                    {
                        ShowResult(await SendReport());
                    }
                    else if (PageType == PageType.Contact)
                    {
                        ShowResult(await SendContact());
                    }
                }
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Starts the popup without awaiting it: true shows the generic success message and false
        /// shows the generic error.
        /// </summary>
        private void ShowResult(bool result)
        {
            if (result)
            {
                PopupUtils.ShowMessage(Navigation, TextResources.generic_information_title, 
                    TextResources.generic_success_message, TypePopupEnum.INFO)
                    .ConfigureAwait(false);
            }
            else
            {
                PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, 
                    TextResources.generic_error_message, TypePopupEnum.ERROR)
                    .ConfigureAwait(false);
            }
        }
        #endregion
    }
}
