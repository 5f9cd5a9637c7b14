using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.ContentViews
{
    /// <summary>
    /// Named elements of the bar, built by InitializeComponent, and the theme its page sets.
    /// </summary>
    public partial class InStoriesNavigationBar : Grid
    {
        private Grid GridNavigationBar;
        private Grid LeftIconContent;
        private InetIcon LeftIcon;
        private InStoriesLabel TitleLabel;
        private InetLabel LeftTitleLabel;
        private ContentView RightButtonContentPublish;
        private InStoriesButton RightButtonPublish;
        private ContentView RightButtonContentApply;
        private InStoriesButton RightButtonApply;
        private ContentView RightTertiaryIconContent;
        private InetIcon RightTertiaryIcon;
        private ContentView RightSecondaryIconContent;
        private InetIcon RightSecondaryIcon;
        private BoxView InBoxNotification;
        private ContentView RightIconContent;
        private InetIcon RightIcon;
        private ActivityIndicator RightActivityIndicator;

        /// <summary>
        /// The look the hosting page asks for (the root page sets Light); the bar's colours come
        /// from the app theme's PrimaryColor and SecondaryColor resources.
        /// </summary>
        public static readonly BindableProperty NavigationThemeProperty =
            BindableProperty.Create(nameof(NavigationTheme), typeof(Comun.Utils.Theme), typeof(InStoriesNavigationBar), Comun.Utils.Theme.Light);

        public Comun.Utils.Theme NavigationTheme
        {
            get => (Comun.Utils.Theme)GetValue(NavigationThemeProperty);
            set => SetValue(NavigationThemeProperty, value);
        }
    }
}
