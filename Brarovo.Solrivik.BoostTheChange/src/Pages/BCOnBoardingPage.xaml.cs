using Brarovo.Solrivik.BoostTheChange.Factory;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    /// <summary>
    /// The onboarding of BoostTheChange (home's info icon): the slides of the onboarding structure
    /// in a carousel, Continue goes to the next slide and closes after the last one.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCOnBoardingPage : BCOnBoardingPageXaml
    {
        public BCOnBoardingPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            BCRootPage.RootPageInstance?.HideBottomMenu();
        }
    }
}
