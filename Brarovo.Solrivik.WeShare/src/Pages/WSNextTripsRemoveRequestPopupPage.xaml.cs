/*
 * Page whose constructor builds its declared layout; its appearing override only runs the base
 * behavior.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSNextTripsRemoveRequestPopupPage : WSNextTripsRemoveRequestPopupPageXaml
    {
        public WSNextTripsRemoveRequestPopupPage()
        {
            // Must run before any code uses the page's controls, which do not exist until then.
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
