/*
 * Hides the soft keyboard for the current activity: the input method manager is told to hide it
 * for the focused view's window, and then focus is cleared from the window's root view. The two
 * events are declared but not raised in this class.
 */
using System;
using Android.Content;
using Android.Views.InputMethods;
using Brarovo.Solrivik.Comun.Services.Keyboard;
using Brarovo.Solrivik.Droid.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(KeyboardService))]
namespace Brarovo.Solrivik.Droid.Services
{
    public class KeyboardService : IKeyboardService
    {
        public event EventHandler KeyboardIsShown;
        public event EventHandler KeyboardIsHidden;

        public void HideKeyboard()
        {
            var activity = CrossCurrentActivity.Current.Activity;
            // The activity is used here before the null check below, so a null activity throws at
            // this line.
            var inputMethodManager = activity.GetSystemService(Context.InputMethodService) as InputMethodManager;

            if (inputMethodManager != null && activity != null)
            {
                var currentActivity = activity;
                // The token is null when no view has focus.
                var token = currentActivity.CurrentFocus?.WindowToken;
                inputMethodManager.HideSoftInputFromWindow(token, 0);
                currentActivity.Window.DecorView.ClearFocus();
            }
        }
    }
}
