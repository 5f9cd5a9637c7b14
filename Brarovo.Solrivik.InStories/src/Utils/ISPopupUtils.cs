/*
 * Shows the InStories confirmation and message popups. Confirmation dialogs build an
 * ISPopupViewModel whose PopupAction runs the caller's callback, then push an ISPopupPage bound to
 * that view model on the main thread. Plain messages go through the shared PopupUtils.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Model;
using Brarovo.Solrivik.InStories.Pages;
using Brarovo.Solrivik.InStories.ViewModels;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Utils
{
    /// <summary>
    /// The InStories dialogs, all shown with ISPopupPage.
    /// </summary>
    public static class ISPopupUtils
    {
        /// <summary>
        /// Asks before a publication is deleted; onRemove runs only when the user confirms.
        /// </summary>
        public static void RemoveFeedPopup(INavigation navigation, Action onRemove)
        {
            // The delete dialog has no title, only the info text, the delete button and the cancel
            // button.
            ShowDialog(navigation, null, TextResources.is_feed_deleteInfo, TextResources.is_feed_delete, TextResources.cancel, onRemove);
        }

        /// <summary>
        /// Asks before the user stops following someone; onUnFollow runs only when confirmed.
        /// </summary>
        public static void UnFollowUserPopup(INavigation navigation, GecoUserItem gecoUserItem, Func<Task> onUnFollow)
        {
            // The unfollow task is started but not awaited, because PopupAction takes a
            // synchronous handler. A null user gives a null title, and a null callback does
            // nothing.
            ShowDialog(navigation, gecoUserItem?.FullName, TextResources.is_profile_popup_unfollow, TextResources.is_profile_button_unfollow, TextResources.cancel, () => { _ = onUnFollow?.Invoke(); });
        }

        public static void NoReportPopup(INavigation navigation)
        {
            PopupUtils.ShowMessage(navigation, TextResources.popup_title_error, TextResources.is_feed_report_error, TypePopupEnum.ERROR);
        }

        public static void UserNoAccountPopup(INavigation navigation)
        {
            PopupUtils.ShowMessage(navigation, TextResources.is_profile_popup_user_no_account_title, TextResources.is_profile_popup_user_no_account, TypePopupEnum.INFO);
        }

        private static void ShowDialog(INavigation navigation, string title, string text, string actionText, string cancelText, Action onAction)
        {
            ISPopupViewModel popupViewModel = new ISPopupViewModel
            {
                TitleInfo = title,
                TextInfo = text,
                ActionBtnText = actionText,
                CancelBtnText = cancelText,
                IsDialog = true
            };
            // The handler captures onAction, and a null onAction turns the action into a no-op.
            popupViewModel.PopupAction += (sender, e) => onAction?.Invoke();

            Push(navigation, popupViewModel);
        }

        private static void Push(INavigation navigation, ISPopupViewModel popupViewModel)
        {
            // The push is dispatched to the main thread, so ShowDialog returns before the popup is
            // on screen and may be called from any thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await navigation.PushPopupAsync(new ISPopupPage
                {
                    BindingContext = popupViewModel
                });
            });
        }
    }
}
