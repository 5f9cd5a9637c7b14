using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    /// <summary>
    /// The data-saving switch of the settings popup shows the value stored for the user.
    /// </summary>
    public class ISSettingsPopupViewModel : ISBaseViewModel
    {
        private bool isSavingData;

        public bool IsSavingData
        {
            get => isSavingData;
            set => SetProperty(ref isSavingData, value);
        }

        public ISSettingsPopupViewModel()
        {
            IsSavingData = PreferencesServiceFacade.GetKey<bool>(PreferencesServiceFacade.FromUser(CredentialsService.Username), PreferencesKeys.DATA_SAVING_INESTORIES);
        }
    }
}
