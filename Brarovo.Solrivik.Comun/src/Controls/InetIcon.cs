using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// An Image subclass usable as a separate style target.
    /// </summary>
    public class InetIcon : Image
    {
        /// <summary>
        /// Whether the icon follows the app theme's colours; False keeps the image's own colours.
        /// </summary>
        public static readonly BindableProperty ThemeIsAppliedProperty =
            BindableProperty.Create(nameof(ThemeIsApplied), typeof(bool), typeof(InetIcon), true);

        public bool ThemeIsApplied
        {
            get { return (bool)GetValue(ThemeIsAppliedProperty); }
            set { SetValue(ThemeIsAppliedProperty, value); }
        }

        #region Public Constructors
        public InetIcon() : base()
        {
        }
        #endregion Public Constructors
    }
}
