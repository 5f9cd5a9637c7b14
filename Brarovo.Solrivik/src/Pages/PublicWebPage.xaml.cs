/*
 * Shows a web view that loads the URL held by its binding context. Each appearance unlocks
 * rotation when the binding context allows it, and each disappearance relocks orientation and
 * shows the slide-up menu again.
 */
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    public partial class PublicWebPage : PublicWebPageXaml
    {
        private static Logger logger = LoggerFactory.GetLogger("PublicWebPage");

        public PublicWebPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // This check comes before the initialization guard, so rotation is unlocked on every
            // appearance, matching the relock that runs on every disappearance.
            if (BindingContext.AllowRotation)
            {
                DeviceOrientationService.UnlockOrientation();
            }

            // The flag is kept on the view model, so the URL is loaded and the menu hidden only on
            // the first appearance.
            if (ViewModel.IsInitialized)
            {
                return;
            }

            ViewModel.IsInitialized = true;

            RootPage.Instance().HideSlideUpMenu(false);

            // A failure to set the source is logged rather than thrown, leaving the page open with
            // no content.
            try
            {
                GenericWebView.Source = BindingContext.Url;
            }
            catch (System.Exception ex)
            {
                logger.WriteLine(ex);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            DeviceOrientationService.LockOrientation();

            RootPage.Instance().ShowSlideUpMenu();
        }
    }
}
