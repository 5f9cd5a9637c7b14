using System;
using Brarovo.Solrivik.Comun.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    /// <summary>
    /// Base of the BoostTheChange view models. UpdateOSAppTheme tells the pages that the app theme
    /// changed, so they can set their status bar style again.
    /// </summary>
    public class BCBaseViewModel : BaseViewModel
    {
        public static event EventHandler<OSAppTheme> UpdateOSAppTheme;

        static BCBaseViewModel()
        {
            if (Application.Current != null)
            {
                Application.Current.RequestedThemeChanged += (sender, e) => UpdateOSAppTheme?.Invoke(sender, e.RequestedTheme);
            }
        }

        public BCBaseViewModel() : base(null)
        {
        }
    }
}
