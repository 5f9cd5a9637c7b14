/*
 * Builds a popup view model from the title, text and message type, then pushes an ISPopupPage
 * bound to it onto the given navigation.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Pages;
using Brarovo.Solrivik.InStories.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Utils
{
    /// <summary>
    /// Message popups of InStories (one close button), with the icon of the message type.
    /// </summary>
    public static class PopupUtils
    {
        public static Task ShowMessage(INavigation navigation, string title, string text, TypePopupEnum type)
        {
            // Only INFO gets the info icon; every other type shows the warning icon.
            ISPopupViewModel popupViewModel = new ISPopupViewModel
            {
                Image = type == TypePopupEnum.INFO ? "ic_info.png" : "ic_warning.png",
                TitleInfo = title,
                TextInfo = text,
                IsDialog = false
            };

            // Runs the push on the main thread, so callers on background threads can use it too;
            // the returned task ends when the push does.
            return Device.InvokeOnMainThreadAsync(() => navigation.PushPopupAsync(new ISPopupPage { BindingContext = popupViewModel }));
        }
    }
}
