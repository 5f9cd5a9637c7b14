/*
 * Loads the onboarding pages from IOnboardingService and shows them in the reverse of the order
 * the service returns. The constructor marks onboarding as viewed and starts loading without
 * awaiting it. When the load fails or yields no detail items, the flag is set back to false and
 * the app goes to its root page, so the stored preference records onboarding as not viewed.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class OnBoardingViewModel : BaseViewModel
    {
        #region Properties

        ObservableCollection<OnBoardingDetailItem> _Pages;
        public ObservableCollection<OnBoardingDetailItem> Pages
        {
            get => _Pages;
            set => SetProperty(ref _Pages, value);
        }

        OnBoardingDataPageItem onBoardingDataPageItem;
        public OnBoardingDataPageItem OnBoardingDataPageItem
        {
            get => onBoardingDataPageItem;
            set => SetProperty(ref onBoardingDataPageItem, value);
        }

        #endregion

        IOnboardingService onboardingService = DependencyService.Get<IOnboardingService>();

        #region Contructor

        public OnBoardingViewModel() : base(null)
        {
            // Set before loading, so the flag already reads true while the pages load.
            // PostponeContentViewing undoes it when nothing can be shown.
            PreferencesServiceFacade.SetKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.ONBOARDING_VIEWED, true);
            // Loading is started without awaiting, so the constructor returns before Pages is
            // filled.
            InitAsync().ConfigureAwait(false);
        }

        #endregion

        #region Public methods

        public async Task InitAsync()
        {
            try
            {
                var onboardingPage = await this.onboardingService.GetOnboardingPageAsync(new OnboardingRequest(), false);
                OnBoardingDataPageItem = new OnBoardingDataPageItem(onboardingPage);
                if (OnBoardingDataPageItem != null && OnBoardingDataPageItem.OnBoardingDetailItems.IsNotNullOrEmpty())
                {
                    // The detail items are copied in reverse order: with items A, B, C, the pages
                    // read C, B, A.
                    List<OnBoardingDetailItem> arreglo = new List<OnBoardingDetailItem>(Enumerable.Reverse(OnBoardingDataPageItem.OnBoardingDetailItems));
                    Pages = new ObservableCollection<OnBoardingDetailItem>(arreglo);
                    return;
                }
                // Reached when the service returns no detail items.
                PostponeContentViewing();
            }
            catch (System.Exception ex)
            {
                this.log.WriteLine(ex);
                // A failed load is handled the same way as an empty one.
                PostponeContentViewing();
            }
        }

        static void PostponeContentViewing()
        {
            PreferencesServiceFacade.SetKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.ONBOARDING_VIEWED, false);
            // Navigation to the root is started without awaiting it; the method is static and uses
            // no view model state.
            App.CurrentApp.GoToRootAsync(modal: false).ConfigureAwait(false);
        }

        #endregion
    }
}
