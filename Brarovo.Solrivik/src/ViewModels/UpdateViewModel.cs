using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// The forced update: opens the app's page in the store of the platform (the Baidu store for
    /// the Baidu app).
    /// </summary>
    public class UpdateViewModel : BaseViewModel
    {
        public UpdateViewModel() : base(null)
        {
            UpdateCommand = new Command(UpdateCommandHandler);
        }

        public ICommand UpdateCommand { get; }

        void UpdateCommandHandler()
        {
            string storeKey;
            if (Device.RuntimePlatform == Device.iOS)
            {
                storeKey = ConfigurationKeys.GENERAL_STORE_IOS;
            }
            else if (LocalizeService.IsBaiduApp())
            {
                storeKey = ConfigurationKeys.GENERAL_STORE_BAIDU;
            }
            else
            {
                storeKey = ConfigurationKeys.GENERAL_STORE_ANDROID;
            }

            PlatformService.OpenMarket(ConfigurationFacade.Configuration.General[storeKey].ToString());
        }
    }
}
