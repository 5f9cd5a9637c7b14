using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.Utils
{
    public static class PopupUtils
    {
        /// <summary>
        /// Shows a WSPopupPage with the title and message; the type chooses its icon. With
        /// showCancelButton the popup is a dialog with cancel and accept buttons, otherwise it has
        /// a single close button. Returns once the popup is shown.
        /// </summary>
        public static async Task<bool> ShowMessage(INavigation navigation, string title, string message, TypePopupEnum popupType, bool showCancelButton = false)
        {
            var popupPage = new WSPopupPage
            {
                BindingContext = new WSPopupViewModel
                {
                    IsDialog = showCancelButton,
                    CancelBtnText = TextResources.cancel,
                    ActionBtnText = TextResources.accept,
                    TitleInfo = title,
                    TextInfo = message,
                    Type = popupType
                }
            };

            await navigation.PushPopupAsync(popupPage);
            return true;
        }
    }
}
