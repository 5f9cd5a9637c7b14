/*
 * A popup page whose layout is built from compiled XAML in its constructor; pressing back closes
 * every open popup.
 */
using Brarovo.Solrivik.ContentViews;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TravelInRatingPopup : PopupPage
    {
        public TravelInRatingPopup()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            PopupNavigation.Instance.PopAllAsync();
            // Returning true marks the back press as handled, so default back navigation does not
            // also run.
            return true;
        }
    }
}
