/*
 * Each time this page appears, it hides the root page's bottom menu, forces the dark status bar
 * style and sets margins based on screen height. While shown, it listens for OS theme changes and
 * reapplies the dark style.
 */
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.Comun.Utils.Globals;

namespace Brarovo.Solrivik.BoostTheChange.Pages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BCObservationCategoryPage : BCObservationCategoryPageXaml {
        public BCObservationCategoryPage() {
            InitializeComponent();
        }

        protected override void OnAppearing() {
            base.OnAppearing();

            BCRootPage.RootPageInstance.HideBottomMenu();

            statusBarStyleManager.SetDarkTheme();

            BCBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;

            // Centers a 130-unit-wide Options block, e.g. width 375 gives (375 - 130) / 2 = 122.5
            // on each side.
            double horizontalScreenPadding = (Globals.ScreenWidth - 130) / 2;
            // Screens up to 667 units tall get smaller top margins (15 and 10 instead of 59 and
            // 40) plus a 20-unit bottom margin on Grid.
            if (Globals.ScreenHeight <= 667) {
                Options.Margin = new Thickness(horizontalScreenPadding, 15, horizontalScreenPadding, 0);
                LabelCategory.Margin= new Thickness(20, 10, 20, 0);
                Grid.Margin = new Thickness(20, 24, 20, 20);
            } else {
                Options.Margin = new Thickness(horizontalScreenPadding, 59, horizontalScreenPadding, 0);
                LabelCategory.Margin = new Thickness(20, 40, 20, 0);
                Grid.Margin = new Thickness(20, 24, 20, 0);
            }            
        }

        protected override void OnDisappearing() {
            // Because OnAppearing subscribes on every appearance, this removal keeps handlers from
            // piling up and stops the static event from reaching a hidden page.
            BCBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
            base.OnDisappearing();
        }

        void App_UpdateOSAppTheme(object sender, OSAppTheme e) {
            // Ignores the reported theme and always reapplies the dark style.
            statusBarStyleManager.SetDarkTheme();
        }
    }
}
