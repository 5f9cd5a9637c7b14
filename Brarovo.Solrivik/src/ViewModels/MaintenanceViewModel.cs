/*
 * Polls the app status service to decide when the maintenance screen can close. RefreshCommand
 * calls Refresh, which starts RefreshAsync without awaiting it. RefreshAsync gets a status from
 * GetAppStatusAsync, which sets IsRefreshing for the duration of the service call. When the status
 * qualifies, RefreshAsync raises OnFinalizeMaintenance with it. Any exception from the call or the
 * check is written to the log, so a failed refresh leaves the page as it was and the command can
 * be run again.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

using Xamarin.Forms;

using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Utils;

namespace Brarovo.Solrivik.ViewModels
{
    public class MaintenanceViewModel : BaseViewModel
    {
        private bool isRefreshing;

        public event EventHandler<AppStatusItem> OnFinalizeMaintenance;


        #region commands
        public ICommand RefreshCommand { get; private set; }

        #endregion
        #region Properties

        public bool IsRefreshing
        {
            get
            {
                return isRefreshing;
            }
            set
            {
                SetProperty(ref isRefreshing, value);
            }
        }

        #endregion

        #region services
        private readonly IAppStatusService appStatusService = DependencyService.Get<IAppStatusService>();
        #endregion

        public MaintenanceViewModel() : base()
        {
            RefreshCommand = new Command(Refresh);
        }


        #region private methods
        private void Refresh()
        {
            // The returned task is not awaited, so the command returns at once. RefreshAsync
            // catches its own exceptions, which keeps failures out of the command.
            RefreshAsync().ConfigureAwait(false);
        }


        private async Task RefreshAsync()
        {
            try
            {
                var appStatusItem = await GetAppStatusAsync();

                // Me aseguro de que el appStatusItem se ha mapeado correctamente
                if (appStatusItem.HasBeenCorrectlyMapped)
                {
                    // Either condition is enough: a status with Maintenance false, or one where
                    // IsOlderVersion reports true, finalizes maintenance even if the maintenance
                    // flag is still set.
                    if (!appStatusItem.Maintenance || appStatusItem.IsOlderVersion())
                    {
                        OnFinalizeMaintenance?.Invoke(this, appStatusItem);
                    }
                }
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }
        private async Task<AppStatusItem> GetAppStatusAsync()
        {
            // IsRefreshing is cleared in the finally block, even if the service call throws.
            IsRefreshing = true;
            AppStatusItem _appStatusItem;
            try
            {
                _appStatusItem = new AppStatusItem(await appStatusService.GetAppStatusAsync(new ServiceConfiguration
                {
                    RetryToast = false,
                    RetryModal = false,
                    BasicAuthInet = false
                }));
            }
            finally
            {
                IsRefreshing = false;
            }

            return _appStatusItem;
        }
        #endregion
    }
}
