/*
 * Contract for switching the status bar between light and dark themes, exposing the current
 * StatusBarTheme and optionally applying window limits.
 */
using static Brarovo.Solrivik.Comun.Utils.StatusBarTheme;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface IStatusBarStyleManager
    {
        Utils.StatusBarTheme Theme { get; set; }

        void SetLightTheme();
        void SetDarkTheme();
        void SetWindowLimits(bool applyLimit = false);
    }
}
