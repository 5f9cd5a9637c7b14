/*
 * The constructor sets up the pass services and starts LoadAsync without awaiting it, so the first
 * pass arrives after the view model is built. LoadAsync chooses between downloading from pkpassUrl
 * and reading the pass stored under the saved serial number. RefreshAsync only updates through
 * that saved serial number. Both set IsBusy around their work and end by deriving HasError from
 * whether PassbookItem is still PassbookItem.Empty.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// The QR card: downloads and saves the user's pass (pkpass) and shows its barcode; without an
    /// address it shows the pass saved before. Pull to refresh updates the pass from its web
    /// service. A pass that cannot be loaded shows the error text.
    /// </summary>
    public class QRViewModel : BaseViewModel
    {
        readonly string pkpassUrl;

        PassbookItem passbookItem = PassbookItem.Empty;
        bool hasError;

        public QRViewModel(string pkpassUrl) : base(null)
        {
            this.pkpassUrl = pkpassUrl;
            RefreshCommand = new Command(() => RefreshAsync().ConfigureAwait(false));

            // PassbookService has to be initialized with its platform helpers before LoadAsync
            // below calls it.
            PassbookService.Initialize(DependencyService.Get<IPassbookHelpers>(), DependencyService.Get<INativePassbookNotifier>());
            // Not awaited: the constructor returns before the pass is loaded.
            LoadAsync().ConfigureAwait(false);
        }

        public ICommand RefreshCommand { get; }

        public PassbookItem PassbookItem
        {
            get => passbookItem;
            set => SetProperty(ref passbookItem, value);
        }

        public bool HasError
        {
            get => hasError;
            set => SetProperty(ref hasError, value);
        }

        public string ErrorText => TextResources.inet_qr_error;

        async Task LoadAsync()
        {
            IsBusy = true;
            try
            {
                // With a url the pass is downloaded and saved; with a null or empty url, the pass
                // saved before is read by its stored serial number.
                PassbookItem = string.IsNullOrEmpty(pkpassUrl)
                    ? await PassbookService.GetPassbookAsync(GetSavedSerialNumber())
                    : await PassbookService.SavePassbookAsync(pkpassUrl);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
                // The pass saved before, if any, is still shown.
                PassbookItem = await PassbookService.GetPassbookAsync(GetSavedSerialNumber());
            }
            finally
            {
                // Set in finally so it reflects the outcome after both success and failure: Empty
                // means nothing could be shown.
                HasError = PassbookItem == PassbookItem.Empty;
                IsBusy = false;
            }
        }

        async Task RefreshAsync()
        {
            IsBusy = true;
            try
            {
                // On failure PassbookItem keeps its previous value, so a pass already shown stays
                // and HasError stays false.
                PassbookItem = await PassbookService.UpdatePassbookAsync(GetSavedSerialNumber());
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
            finally
            {
                HasError = PassbookItem == PassbookItem.Empty;
                IsBusy = false;
            }
        }

        static string GetSavedSerialNumber()
        {
            return PreferencesServiceFacade.GetKey<string>(PreferencesServiceFacade.Enviroment, PreferencesKeys.PASSBOOK_SERIAL_NUMBER);
        }
    }
}
