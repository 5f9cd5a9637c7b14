using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Utils
{
    /// <summary>
    /// Shows the INET popup (InetPopupPage) over the current page.
    /// </summary>
    public static class PopupUtils
    {
        /// <summary>
        /// A message with a close button; with returnToRootPage closing it goes back to the INET
        /// home.
        /// </summary>
        public static Task ShowMessage(INavigation navigation, string title, string text, TypePopupEnum typePopup, bool returnToRootPage = false)
        {
            var popupViewModel = new InetPopupViewModel
            {
                TitleInfo = title,
                TextInfo = text,
                ReturnToRootPage = returnToRootPage
            };
            popupViewModel.SetType(typePopup);

            return ShowPopupAsync(popupViewModel);
        }

        /// <summary>
        /// A dialog with an action and a cancel button; action runs after the action button closed
        /// it, close after the cancel button.
        /// </summary>
        public static Task ShowDialog(INavigation navigation, string title, string text, string actionText, string cancelText, EventHandler action, EventHandler close = null, TypePopupEnum typePopupMessage = TypePopupEnum.WARNING)
        {
            var popupViewModel = new InetPopupViewModel
            {
                TitleInfo = title,
                TextInfo = text,
                ActionBtnText = actionText,
                CancelBtnText = cancelText
            };
            popupViewModel.SetType(typePopupMessage);
            popupViewModel.PopupAction += action;
            if (close != null)
            {
                popupViewModel.PopupClose += close;
            }

            return ShowPopupAsync(popupViewModel);
        }

        static Task ShowPopupAsync(InetPopupViewModel popupViewModel)
        {
            return Device.InvokeOnMainThreadAsync(() => PopupNavigation.Instance.PushAsync(new InetPopupPage
            {
                BindingContext = popupViewModel
            }));
        }
    }
}
