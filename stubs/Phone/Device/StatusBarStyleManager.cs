// Stand-in for the Android head's Services/StatusBarStyleManager.cs: the status bar's theme (light or dark icons,
// content under the bar or below it) is kept on the phone; the phone has no window flags to set.
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Solrivik.Phone.Droid
{
    public class StatusBarStyleManager : IStatusBarStyleManager
    {
        public StatusBarTheme Theme { get; set; }

        // Whether the content stays below the status bar (SetWindowLimits(true)).
        public bool WindowLimited { get; private set; }

        public void SetDarkTheme()
        {
            Device.BeginInvokeOnMainThread(() => Theme = StatusBarTheme.Dark);
        }

        public void SetLightTheme()
        {
            Device.BeginInvokeOnMainThread(() => Theme = StatusBarTheme.Light);
        }

        public void SetWindowLimits(bool applyLimit)
        {
            Device.BeginInvokeOnMainThread(() => WindowLimited = applyLimit);
        }
    }
}
