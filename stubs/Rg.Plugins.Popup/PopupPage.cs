// Stand-in for the Rg.Plugins.Popup package (not served here): PopupPage as a Xamarin.Forms ContentPage shown on PopupNavigation's stack.
using System.Linq;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        // True: a tap on the background around the content closes the page.
        public bool CloseWhenBackgroundIsClicked { get; set; } = true;

        // Kept for the XAML that sets it; there is no screen to animate on.
        public bool IsAnimating { get; set; } = true;

        public ScaleAnimation Animation { get; set; }

        // The back key: not handled here, so the device closes the popup.
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        // Called on a background tap. Returning true closes the page.
        protected virtual bool OnBackgroundClicked()
        {
            return CloseWhenBackgroundIsClicked;
        }

        // Plays a tap on the background, as the device does. Returns true if the page left the
        // popup stack. The page may already have closed itself in OnBackgroundClicked; then
        // nothing else is removed.
        public bool SendBackgroundClick()
        {
            if (OnBackgroundClicked() && PopupNavigation.Instance.PopupStack.Contains(this))
            {
                PopupNavigation.Instance.RemovePageAsync(this);
            }

            return !PopupNavigation.Instance.PopupStack.Contains(this);
        }
    }
}
