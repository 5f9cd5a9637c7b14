/*
 * Drives a PIN entry screen whose view model is initialized once, on first appearance. Each
 * appearance adapts the navigation bar to modal use or short screens and fills the instructions,
 * inserting the navigation title when navigation properties exist. Leaving the page clears the
 * typed PIN and resets the tries counter.
 */
using CarouselView.FormsPlugin.Abstractions;
using FFImageLoading.Transformations;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnterPinPage : EnterPinPageXaml
    {
        /// <summary>
        /// Non-modal pages on screens shorter than this many pixels get logout moved into the
        /// navigation bar; a 480 px screen qualifies, a 600 px one doesn't.
        /// </summary>
        readonly int MIN_HEIGHT_PX = 550;

        public EnterPinPage()
        {
            InitializeComponent();
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            // Runs only once, so returning to the page doesn't repeat view model setup.
            BindingContext.Initialize();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (BindingContext.IsModal)
            {
                NavigationBar.LeftIconAction = InetNavigationBar.NavigationAction.Close;
                CloseSession.IsVisible = false;
            }
            else if (Globals.ScreenHeightPx < MIN_HEIGHT_PX)
            {
                // Only reached when not modal; a modal page hides close session without offering
                // logout elsewhere.
                CloseSession.IsVisible = false;
                NavigationBar.RightIconImage = "ic_logout_gray.png";
                NavigationBar.RightIconCommand = BindingContext.CloseSessionCommand;
            }

            if (BindingContext.NavigationProperties != null)
            {
                PinInstructions.Text = string.Format(TextResources.inet_enterPin_infoWithData, BindingContext.NavigationProperties.Title);
            }
            else
            {
                PinInstructions.Text = TextResources.inet_enterPin_info;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Clearing here means a later return starts with an empty PIN and tries reset to
            // Constants.REMAINS_PIN.
            BindingContext.HiddenText = "";
            BindingContext.Tries = Constants.REMAINS_PIN;
        }
    }
}
