/*
 * Shows a two-button confirmation popup through Rg.Plugins.Popup. ActionOrCancelPopup moves onto
 * the main thread and calls ShowDialog. ShowDialog builds a BCPopupViewModel with the texts and
 * image, subscribes the supplied handler to its PopupAction event, and pushes a BCPopupPage bound
 * to that view model.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Rg.Plugins.Popup.Extensions;
using Brarovo.Solrivik.BoostTheChange.ViewModels;

namespace Brarovo.Solrivik.BoostTheChange.Utils
{
    public static class BCPopupUtils
    {
        public static void ActionOrCancelPopup(Xamarin.Forms.INavigation navigation, System.Action action, string image, string mainText, string leftText, string rightText)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
            {
                // The argument order differs from ActionOrCancelPopup's parameters: rightText
                // becomes the action button text and leftText the cancel button text.
                await ShowDialog(navigation,
                    mainText,
                    rightText,
                    leftText,
                    image,
                    (s, e) =>
                    {
                        // The caller's action runs only when the popup view model raises
                        // PopupAction. A null action is allowed and does nothing.
                        action?.Invoke();
                    });
            });
        }

        public static async Task<bool> ShowDialog(Xamarin.Forms.INavigation Navigation, string message, string actionBtnText, string cancelBtnText, string image, System.EventHandler OnAction)
        {
            BCPopupViewModel popupViewModel = new BCPopupViewModel()
            {
                TextInfo = message,
                ActionBtnText = actionBtnText,
                CancelBtnText = cancelBtnText,
                Image = image
            };

            popupViewModel.PopupAction += OnAction;

            await Navigation.PushPopupAsync(new BCPopupPage()
            {
                BindingContext = popupViewModel
            });

            // Returns true as soon as the popup has been pushed, without waiting for the user to
            // answer.
            return true;
        }
    }
}
