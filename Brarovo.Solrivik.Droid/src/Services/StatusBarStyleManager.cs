/*
 * Controls the Android status bar from shared code. SetDarkTheme and SetLightTheme both make the
 * bar transparent with content drawn underneath it, differ only in the LightStatusBar flag, and
 * record the chosen Theme. SetWindowLimits later reads Theme to decide whether content stays below
 * the bar and which bar color to use. All window changes are queued to the main thread.
 */
using Android.OS;
using Android.Views;
using Xamarin.Forms;
using Android.Graphics;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Application = Android.App.Application;
using Color = Android.Graphics.Color;

namespace Brarovo.Solrivik.Droid.Services
{
    public class StatusBarStyleManager : IStatusBarStyleManager
    {
        public StatusBarTheme Theme { get; set; }

        public void SetDarkTheme()
        {
            // LightStatusBar exists only from API 23, so on older devices both theme methods do
            // nothing and Theme keeps its previous value.
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var window = CrossCurrentActivity.Current.Activity.Window;
                    window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.LayoutStable | SystemUiFlags.LayoutFullscreen);
                    // Shares the applied flags through ActivityUtils; SetWindowLimits does not
                    // update this value.
                    Utils.ActivityUtils.StatusBarVisibilityActual = window.DecorView.SystemUiVisibility;
                    window.SetStatusBarColor(Color.Transparent);
                    // Theme changes only when the queued action runs, so reading it right after
                    // this call can still give the old value.
                    Theme = StatusBarTheme.LightContent;
                });
            }
        }

        public void SetLightTheme()
        {
            if ((int)Build.VERSION.SdkInt >= 23)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    var window = CrossCurrentActivity.Current.Activity.Window;
                    window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.LightStatusBar | SystemUiFlags.LayoutStable | SystemUiFlags.LayoutFullscreen);
                    Utils.ActivityUtils.StatusBarVisibilityActual = window.DecorView.SystemUiVisibility;
                    window.SetStatusBarColor(Color.Transparent);
                    Theme = StatusBarTheme.Default;
                });
            }
        }

        public void SetWindowLimits(bool applyLimit)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var activity = CrossCurrentActivity.Current.Activity;
                var window = activity.Window;

                SystemUiFlags flag;
                if (applyLimit)
                {
                    // Dropping LayoutFullscreen keeps content out from under the status bar. For
                    // example, LightContent with applyLimit true gives LayoutStable alone and a
                    // black bar, while the Default theme gets a white bar whether or not the limit
                    // applies.
                    flag = Theme == StatusBarTheme.LightContent ? SystemUiFlags.LayoutStable : SystemUiFlags.LightStatusBar | SystemUiFlags.LayoutStable;
                }
                else
                {
                    flag = Theme == StatusBarTheme.LightContent ? SystemUiFlags.LayoutStable | SystemUiFlags.LayoutFullscreen : SystemUiFlags.LightStatusBar | SystemUiFlags.LayoutStable | SystemUiFlags.LayoutFullscreen;
                }

                window.DecorView.SystemUiVisibility = (StatusBarVisibility)flag;
                window.SetStatusBarColor(Theme == StatusBarTheme.LightContent && applyLimit ? Color.Black : 
                                         Theme == StatusBarTheme.LightContent && !applyLimit ? Color.Transparent : Color.White);
            });
        }
    }
}
