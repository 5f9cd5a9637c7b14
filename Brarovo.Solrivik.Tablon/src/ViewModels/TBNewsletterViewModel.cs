/*
 * LoadCountries reads every country and the user's data, then lists the subscribed countries. The
 * tap command opens the shared SelectMultipleBasePage<Country> over all countries with the current
 * list preselected, and LoadContriesMultiPage later copies that page's selection back. The delete
 * command removes one country by id. The subscribe command validates the page's inputs and writes
 * the list to the user as its whole set of subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Pages;
using Brarovo.Solrivik.Tablon.Service;
using Brarovo.Solrivik.Tablon.Service.Model;
using Brarovo.Solrivik.Tablon.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ViewModels
{
    /// <summary>
    /// Newsletter subscriptions: the countries whose new ads the user receives by e-mail. The
    /// list starts with the user's subscriptions, is changed through a multiple selection page and
    /// the delete button of each row, and is sent by the subscribe button.
    /// </summary>
    public class TBNewsletterViewModel : TBBaseViewModel
    {
        #region Private Variables

        private readonly IUserService userService = DependencyService.Get<IUserService>();
        private readonly ITablonConfigurationService configurationService = DependencyService.Get<ITablonConfigurationService>();

        /// <summary>
        /// Empty until LoadCountries succeeds, so opening the selection before then shows no rows.
        /// </summary>
        private List<Country> allCountries = new List<Country>();
        private ObservableCollection<Country> listCountriesSource = new ObservableCollection<Country>();

        #endregion

        #region Public properties

        public ObservableCollection<Country> ListCountriesSource
        {
            get => listCountriesSource;
            set => SetProperty(ref listCountriesSource, value);
        }

        public ICommand ListViewTappedCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand SuscribeCommand { get; }

        #endregion

        #region Constructor

        public TBNewsletterViewModel()
        {
            ListViewTappedCommand = new Command(async () => await OpenCountriesSelectionAsync());
            DeleteCommand = new Command<string>(DeleteCountry);
            SuscribeCommand = new Command<TBNewsletterPage>(async page => await SubscribeAsync(page));
        }

        #endregion

        #region Load methods

        /// <summary>
        /// Loads every country and shows those the user is subscribed to.
        /// </summary>
        public async Task LoadCountries()
        {
            try
            {
                // A null list from the service becomes empty rather than failing below.
                allCountries = await configurationService.GetAllCountriesAsync() ?? new List<Country>();
                var user = await userService.GetUserDataAsync(true);
                // Subscriptions without a country are skipped; a null user or subscription list
                // yields no ids.
                var subscribedIds = user?.Subscriptions?.Where(x => x.Country != null).Select(x => x.Country.Id).ToList() ?? new List<string>();

                // Listed objects are taken from allCountries, in its order, not from the user's
                // data. They are the same objects later handed to the selection page for its
                // Contains check. A subscribed id missing from allCountries is not shown.
                ListCountriesSource = new ObservableCollection<Country>(allCountries.Where(x => subscribedIds.Contains(x.Id)));
            }
            catch (Exception e)
            {
                // Failures are only logged; the list keeps its previous content.
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// Takes the countries accepted on the multiple selection page.
        /// </summary>
        public void LoadContriesMultiPage()
        {
            // Null when no selection page has been created, in which case the list is left as it
            // is.
            var select = SelectMultipleBasePage<Country>.Instance();
            if (select != null)
            {
                // A new collection is assigned so SetProperty raises the change for the bound
                // list.
                ListCountriesSource = new ObservableCollection<Country>(select.SelectedItems);
            }
        }

        #endregion

        #region Private methods

        private async Task OpenCountriesSelectionAsync()
        {
            // Each call replaces the shared page instance, built from all countries with the
            // current list checked and each row showing DescriptionTranslate.
            var select = SelectMultipleBasePage<Country>.CreateInstance(TextResources.tda_advertisement_country, allCountries, ListCountriesSource, x => x.DescriptionTranslate);
            await Navigation.PushAsync(select);
        }

        private void DeleteCountry(string countryId)
        {
            // Only the first match is removed; an unknown id does nothing.
            var country = ListCountriesSource.FirstOrDefault(x => x.Id == countryId);
            if (country != null)
            {
                ListCountriesSource.Remove(country);
            }
        }

        /// <summary>
        /// The privacy checkbox of the page must be checked; then the user's subscriptions are
        /// replaced by the listed countries.
        /// </summary>
        private async Task SubscribeAsync(TBNewsletterPage page)
        {
            if (IsBusy)
            {
                return;
            }

            var isValid = true;
            foreach (var input in page.ValidationInputList)
            {
                // Validate runs before the && so every input is checked and can show its message
                // even after an earlier one has failed.
                isValid = input.Validate() && isValid;
            }

            if (!isValid)
            {
                return;
            }

            try
            {
                IsBusy = true;
                var user = await userService.GetUserDataAsync(true);
                // The whole subscription list is replaced, so an empty list unsubscribes from
                // every country and selects the unsubscribe-all message below.
                user.Subscriptions = ListCountriesSource.Select(x => new Subscription { Country = x }).ToList();
                await userService.UpdateSubscription(user);

                var message = ListCountriesSource.Any() ? TextResources.generic_success_message : TextResources.tda_pantalla_newsletter_ubsubscribe_all_message;
                await PopupUtils.ShowMessage(Navigation, TextResources.generic_information_title, message, TypePopupEnum.INFO);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
                await PopupUtils.ShowMessage(Navigation, TextResources.popup_title_error, TextResources.generic_error_message, TypePopupEnum.ERROR);
            }
            finally
            {
                // Reset in finally so a failed request does not leave further taps ignored.
                IsBusy = false;
            }
        }

        #endregion
    }
}
