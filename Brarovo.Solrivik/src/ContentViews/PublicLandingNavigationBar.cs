/*
 * Builds in code a white bar of fixed height with three columns. The left column holds a tappable
 * back icon, the middle one a centred title bound to NavigationTitle, and the right one is empty
 * and of the same width, which keeps the title centred. Tapping the icon calls Back, which pops
 * NavigationPage only when a page lies under the current one.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ContentViews
{
    /// <summary>
    /// The bar of the public area's pages: the back icon (pops the page) and the title.
    /// </summary>
    public class PublicLandingNavigationBar : Grid
    {
        public static readonly BindableProperty NavigationPageProperty =
            BindableProperty.Create(nameof(NavigationPage), typeof(INavigation), typeof(PublicLandingNavigationBar), null);

        public static readonly BindableProperty NavigationTitleProperty =
            BindableProperty.Create(nameof(NavigationTitle), typeof(string), typeof(PublicLandingNavigationBar), null);

        public PublicLandingNavigationBar()
        {
            BackgroundColor = Color.White;
            HeightRequest = Constants.NAVIGATIONBAR_HEIGHT;
            ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });
            ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            ColumnDefinitions.Add(new ColumnDefinition { Width = 50 });

            var backIcon = new Image { Source = "ic_left.png", WidthRequest = 24, HeightRequest = 24, StyleId = "BackIcon" };
            var backTap = new TapGestureRecognizer();
            backTap.Tapped += (sender, e) => Back();
            var back = new ContentView { Content = backIcon, GestureRecognizers = { backTap } };
            Children.Add(back, 0, 0);

            var title = new InetLabel
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = Application.Current.Resources["SolrivikNavigationBarLightTextStyle"] as Style
            };
            // The source is the bar itself, so the title follows NavigationTitle whatever
            // BindingContext the page gives the bar.
            title.SetBinding(Label.TextProperty, new Binding(nameof(NavigationTitle), source: this));
            Children.Add(title, 1, 0);
        }

        public INavigation NavigationPage
        {
            get => (INavigation)GetValue(NavigationPageProperty);
            set => SetValue(NavigationPageProperty, value);
        }

        public string NavigationTitle
        {
            get => (string)GetValue(NavigationTitleProperty);
            set => SetValue(NavigationTitleProperty, value);
        }

        /// <summary>
        /// Pops the page; on the public home there is nothing to go back to.
        /// </summary>
        public void Back()
        {
            // A null navigation or stack makes the comparison false. For example, a stack of Home
            // and Detail (count 2) pops back to Home, while Home alone (count 1) does nothing.
            if (NavigationPage?.NavigationStack?.Count > 1)
            {
                // The returned task is not awaited, so Back returns before the pop finishes.
                NavigationPage.PopAsync();
            }
        }
    }
}
