/*
 * Shows an action sheet and returns a task with the label the user picked. On Android it pushes an
 * ActionSheetPopup and hands back the task of the arguments' TaskCompletionSource. On other
 * platforms it uses the page's built-in DisplayActionSheet.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Pages;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class AlertUtils
    {
        public static Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            if (Device.RuntimePlatform == Device.Android)
            {
                var args = new ActionSheetArguments(title, cancel, destruction, buttons);

                // The push is not awaited, because the returned task follows the user's choice and
                // not the push.
                Application.Current.MainPage.Navigation.PushPopupAsync(new ActionSheetPopup(args));

                return args.Result.Task;
            }

            return Application.Current.MainPage.DisplayActionSheet(title, cancel, destruction, buttons);
        }
    }
}
