/*
 * Loads a QR item for display and lets the user reload it or move on to a QR page. The constructor
 * starts the first load without waiting for it. A refresh reloads with the cache bypassed and sets
 * IsBusy while it runs. Accepting opens a QR page built from the loaded item's pkpass URL and this
 * page's title, then records a per-user flag that this page has been opened. Failures are logged
 * and swallowed.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;

using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.ViewModels
{
    public class QRInformativeViewModel : BaseViewModel
    {
        private readonly IQRService qrService = DependencyService.Get<IQRService>();
        /// <summary>
        /// Starts false so the first load may use cached data; RefreshAsync sets it true and
        /// nothing resets it.
        /// </summary>
        private bool invalidateCache = false;
        private QRItem qrItem;

        public QRItem QRItem
        {
            get { return qrItem; }
            set { SetProperty(ref qrItem, value); }
        }

        public ICommand AcceptCommand { get; }

        public ICommand RefreshCommand { get; }

        public QRInformativeViewModel() : base()
        {
            AcceptCommand = new Command(AcceptCommandHandler);
            RefreshCommand = new Command(RefreshCommandHandler);

            // Not awaited, so QRItem stays null until the fetch finishes.
            InitializePageAsync().ConfigureAwait(false);
        }

        private async Task InitializePageAsync()
        {
            await LoadQRAsync();
        }

        private async Task LoadQRAsync()
        {
            try
            {
                var qrresponse = await qrService.GetQRAsync(new QRRequest(), invalidateCache);

                // Set only on success; a failed fetch keeps the previous QRItem.
                QRItem = new QRItem(qrresponse);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private async Task RefreshAsync()
        {
            invalidateCache = true;

            IsBusy = true;

            await LoadQRAsync();

            // LoadQRAsync catches its exceptions, so this reset is reached after a failed load
            // too.
            IsBusy = false;
        }

        private async Task NavigateToQRPageAsync()
        {
            try
            {
                // If no item has loaded yet, the new view model receives a null URL.
                await PushAsync(new QRPage
                {
                    BindingContext = new QRViewModel(QRItem?.PkpassUrl)
                    {
                        Title = Title,
                    }
                });

                // Written only after the push completes without throwing.
                PreferencesServiceFacade.SetKey(PreferencesServiceFacade.FromUser(CredentialsService.Username), PreferencesKeys.QR_INFORMATIVE_PAGE_HAS_BEEN_OPENED, true);
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private void AcceptCommandHandler()
        {
            NavigateToQRPageAsync().ConfigureAwait(false);
        }

        private void RefreshCommandHandler()
        {
            RefreshAsync().ConfigureAwait(false);
        }
    }
}
