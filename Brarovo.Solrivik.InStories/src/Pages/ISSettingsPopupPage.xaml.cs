/*
 * Shows a list of setting options in a popup and hands the chosen one back through a
 * TaskCompletionSource supplied by the caller. Picking an item or pressing back pops the top popup
 * and completes the task with the item or null. Tapping the background completes it with null. A
 * switch flips a per-user data-saving preference and copies it into a global flag, except while
 * the constructor runs.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Rg.Plugins.Popup.Pages;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Pages
{
    public partial class ISSettingsPopupPage : PopupPage
    {
        private TaskCompletionSource<SettingMenuElement> tcsResult;
        private IEnumerable<SettingMenuElement> options;
        private bool IsPageInitializing;

        public ISSettingsPopupPage(IEnumerable<SettingMenuElement> options, TaskCompletionSource<SettingMenuElement> result) 
        {
            // Stays true through InitializeComponent, so a Toggled event raised while the page is
            // being built does not flip the stored preference.
            IsPageInitializing = true;
            BindingContext = new ViewModels.ISSettingsPopupViewModel();
            this.options = options;
            InitializeComponent();
            tcsResult = result;
            IsPageInitializing = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            InitializeListView();
        }

        protected override bool OnBackButtonPressed()
        {
            CloseWithResult(null);
            // Returning true suppresses default back handling; CloseWithResult closes the popup
            // instead.
            return true;
        }

        private void CloseWithResult(SettingMenuElement result)
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.IsNotNullOrEmpty())
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(false);
            }
            // TrySetResult ignores a second completion, such as a selection arriving after back
            // was pressed, instead of throwing.
            tcsResult.TrySetResult(result);
        }

        protected override bool OnBackgroundClicked()
        {
            tcsResult.TrySetResult(null);
            return base.OnBackgroundClicked();
        }

        private void InitializeListView()
        {
            OptionsListView.ItemsSource = options;

            int rowSize = 130; //Para las separaciones y margenes porque altura no tendrá en cuenta la cabecera
            if (OptionsListView.ItemsSource != null)
            {
                // Each option takes 50 units plus one extra slot, e.g. 3 options give 130 + (3 +
                // 1) * 50 = 330.
                rowSize = rowSize + (OptionsListView.ItemsSource.Cast<SettingMenuElement>().Count() + 1) * 50;
            }
            MainGrid.RowDefinitions[0] = new RowDefinition { Height = rowSize };
        }

        private void HandleOptionSelected(object sender, SelectedItemChangedEventArgs e)
        {
            CloseWithResult(e?.SelectedItem as SettingMenuElement);
        }

        private void OnToggledSaveData(object sender, ToggledEventArgs e)
        {
            if (!IsPageInitializing)
            {
                // The stored value is read and negated, so each toggle flips the preference
                // whatever the switch shows.
                bool previusStateCheck = PreferencesServiceFacade.GetKey<bool>(PreferencesServiceFacade.FromUser(CredentialsService.Username), PreferencesKeys.DATA_SAVING_INESTORIES);
                PreferencesServiceFacade.SetKey(PreferencesServiceFacade.FromUser(CredentialsService.Username), PreferencesKeys.DATA_SAVING_INESTORIES, !previusStateCheck);

                Comun.Utils.Globals.Globals.DataSavingInStories = !previusStateCheck;
            }
        }
    }
}
