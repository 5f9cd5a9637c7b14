using System;
using Brarovo.Solrivik.Comun.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ViewModels
{
    /// <summary>
    /// Base of the InStories view models. UpdateOSAppTheme tells the pages that the app theme
    /// changed, so themed placeholders can be reloaded.
    /// </summary>
    public class ISBaseViewModel : BaseViewModel
    {
        public static event EventHandler<OSAppTheme> UpdateOSAppTheme;

        static ISBaseViewModel()
        {
            if (Application.Current != null)
            {
                Application.Current.RequestedThemeChanged += (sender, e) => UpdateOSAppTheme?.Invoke(sender, e.RequestedTheme);
            }
        }

        public ISBaseViewModel() : base(null)
        {
        }
    }
}
