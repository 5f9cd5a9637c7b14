using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// An Image kept as its own type for styling.
    /// </summary>
    public class TablonIcon : Image
    {
        /// <summary>
        /// Whether the icon follows the app theme's colours; False keeps the image's own colours.
        /// </summary>
        public static readonly BindableProperty ThemeIsAppliedProperty =
            BindableProperty.Create(nameof(ThemeIsApplied), typeof(bool), typeof(TablonIcon), true);

        public bool ThemeIsApplied
        {
            get { return (bool)GetValue(ThemeIsAppliedProperty); }
            set { SetValue(ThemeIsAppliedProperty, value); }
        }

        public TablonIcon()
        {
        }
    }
}
