/*
 * Fetches the application status once, caches it, and switches the main page to match it. An older
 * app version shows the update page, and that check takes priority. Otherwise maintenance mode
 * shows a maintenance page inside a navigation page. Otherwise, under OpenId, a session with basic
 * authentication but no access token is logged out. Maintenance ends through the view model's
 * event, which stores the new status and returns to the start page.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Comun.Pages;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Pages;

namespace Brarovo.Solrivik.Services
{
    public class AppStatus : IAppStatus
    {
        MaintenancePage maintenancePage;
        MaintenanceViewModel maintenanceViewModel;
        UpdatePage updatePage;

        readonly IAppStatusService appStatusService = DependencyService.Get<IAppStatusService>();

        public AppStatusItem CurrentAppStatus { get; private set; }

        public async Task GetAppStatusAsync()
        {
            // The fetch happens only while no status is cached. Later calls reuse the stored item,
            // and only FinalizeMaintenance replaces it.
            if (CurrentAppStatus == null)
            {
                // The configuration turns off popup errors and retry prompts, so this check runs
                // without user dialogs.
                var appStatus = await appStatusService.GetAppStatusAsync(new ServiceConfiguration
                {
                    AvoidPopupException = true,
                    RetryModal = false,
                    RetryToast = false,
                    BasicAuthInet = false
                });

                CurrentAppStatus = new AppStatusItem(appStatus);
            }
        }

        public async Task CheckAppStatusAsync()
        {
            await GetAppStatusAsync();
            await Task.Delay(200);

            if (CurrentAppStatus.IsOlderVersion())
            {
                // The update page is built once and reused on later checks.
                if (updatePage == null)
                {
                    updatePage = new UpdatePage
                    {
                        Title = TextResources.tda_advertisement_actions_report_title.ToUpperCase(),
                        BindingContext = new UpdateViewModel()
                    };
                }
                App.CurrentApp.ChangeMainPageOnMainThread(updatePage);
            }
            else if (CurrentAppStatus.Maintenance)
            {
                // A new view model is subscribed on each maintenance check. FinalizeMaintenance
                // removes the handler, so each subscription fires at most once.
                maintenanceViewModel = new MaintenanceViewModel();
                maintenanceViewModel.OnFinalizeMaintenance += FinalizeMaintenance;

                if (maintenancePage == null)
                {
                    maintenancePage = new MaintenancePage
                    {
                        BindingContext = maintenanceViewModel
                    };
                }

                App.CurrentApp.ChangeMainPageOnMainThread(new CustomNavigationPage(maintenancePage));
            }
            else if (CurrentAppStatus.OpenId)
            {
                // Logout is posted to the main thread because it changes the UI.
                if (CredentialsService.IsBasicAuthenticated() && !CredentialsService.HasAccessToken())
                {
                    Device.BeginInvokeOnMainThread(App.CurrentApp.Logout);
                }
            }
        }

        void FinalizeMaintenance(object sender, AppStatusItem e)
        {
            // Stores the status sent by the view model, so the next CheckAppStatusAsync uses it
            // without fetching again.
            CurrentAppStatus = e;
            maintenanceViewModel.OnFinalizeMaintenance -= FinalizeMaintenance;
            Device.BeginInvokeOnMainThread(App.CurrentApp.GoToStart);
        }
    }
}
