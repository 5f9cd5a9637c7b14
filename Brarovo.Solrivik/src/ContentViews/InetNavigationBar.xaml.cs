/*
 * Holds a left and a right icon and a title or logo, with the inner grid bound to the bar itself.
 * Setting LeftIconAction or RightIconAction fills that side's image and command. The image in turn
 * sets HasLeftIcon or HasRightIcon. A tap raises the side's event and then runs its command. Back
 * and Close first run PreBackwardNavigationCommand, then pop through NavigationPage or hand off to
 * the page service. The theme picks the title style and the background colour.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.ContentViews
{
    /// <summary>
    /// Navigation bar of the INET pages: a left and a right icon, each with its action (back,
    /// close, home, search) or its own command, and the title or the logo between them.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InetNavigationBar : Grid
    {
        /// <summary>
        /// None clears a side: it gives an empty image, which hides the icon, and a null command.
        /// </summary>
        public enum NavigationAction
        {
            None,
            Back,
            Close,
            Home,
            Search
        }

        /// <summary>
        /// Back and Close navigate through this value. When it is null, both fall through to the
        /// page service.
        /// </summary>
        public static readonly BindableProperty NavigationPageProperty =
            BindableProperty.Create(nameof(NavigationPage), typeof(INavigation), typeof(InetNavigationBar), null);

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(InetNavigationBar), string.Empty);

        /// <summary>
        /// The property is registered under the name NavigationTheme. Every change reapplies the
        /// title style and the bar colour.
        /// </summary>
        public static readonly BindableProperty ThemeProperty =
            BindableProperty.Create(nameof(NavigationTheme), typeof(Theme), typeof(InetNavigationBar), Theme.Light,
                propertyChanged: (bindable, oldValue, newValue) => ((InetNavigationBar)bindable).ApplyTheme((Theme)newValue));

        public static readonly BindableProperty NavigationBarColorProperty =
            BindableProperty.Create(nameof(NavigationBarColor), typeof(Color), typeof(InetNavigationBar), Color.White);

        /// <summary>
        /// Each image change recomputes HasLeftIcon. A null, empty or whitespace string gives
        /// false, and "ic_left.png" gives true.
        /// </summary>
        public static readonly BindableProperty LeftIconImageProperty =
            BindableProperty.Create(nameof(LeftIconImage), typeof(string), typeof(InetNavigationBar), string.Empty,
                propertyChanged: (bindable, oldValue, newValue) => ((InetNavigationBar)bindable).HasLeftIcon = !string.IsNullOrWhiteSpace((string)newValue));

        /// <summary>
        /// This is derived from LeftIconImage. A value set here directly is replaced the next time
        /// the image changes.
        /// </summary>
        public static readonly BindableProperty HasLeftIconProperty =
            BindableProperty.Create(nameof(HasLeftIcon), typeof(bool), typeof(InetNavigationBar), false);

        public static readonly BindableProperty RightIconImageProperty =
            BindableProperty.Create(nameof(RightIconImage), typeof(string), typeof(InetNavigationBar), string.Empty,
                propertyChanged: (bindable, oldValue, newValue) => ((InetNavigationBar)bindable).HasRightIcon = !string.IsNullOrWhiteSpace((string)newValue));

        public static readonly BindableProperty HasRightIconProperty =
            BindableProperty.Create(nameof(HasRightIcon), typeof(bool), typeof(InetNavigationBar), false);

        /// <summary>
        /// Changing the action replaces both LeftIconImage and LeftIconCommand. Whichever of the
        /// action, the image or the command is set last wins.
        /// </summary>
        public static readonly BindableProperty LeftIconActionProperty =
            BindableProperty.Create(nameof(LeftIconAction), typeof(NavigationAction), typeof(InetNavigationBar), NavigationAction.None,
                propertyChanged: OnLeftIconActionChanged);

        /// <summary>
        /// This works like the left action: it overwrites RightIconImage and RightIconCommand.
        /// </summary>
        public static readonly BindableProperty RightIconActionProperty =
            BindableProperty.Create(nameof(RightIconAction), typeof(NavigationAction), typeof(InetNavigationBar), NavigationAction.None,
                propertyChanged: OnRightIconActionChanged);

        public static readonly BindableProperty LeftIconCommandProperty =
            BindableProperty.Create(nameof(LeftIconCommand), typeof(ICommand), typeof(InetNavigationBar), null);

        public static readonly BindableProperty RightIconCommandProperty =
            BindableProperty.Create(nameof(RightIconCommand), typeof(ICommand), typeof(InetNavigationBar), null);

        public static readonly BindableProperty ShowLogoProperty =
            BindableProperty.Create(nameof(ShowLogo), typeof(bool), typeof(InetNavigationBar), false);

        public static readonly BindableProperty LogoImageProperty =
            BindableProperty.Create(nameof(LogoImage), typeof(string), typeof(InetNavigationBar), "logo_inet.png");

        /// <summary>
        /// The default is true, so a logo tap opens the INET home unless this is turned off.
        /// </summary>
        public static readonly BindableProperty HasLogoTapProperty =
            BindableProperty.Create(nameof(HasLogoTap), typeof(bool), typeof(InetNavigationBar), true);

        public static readonly BindableProperty HasLineProperty =
            BindableProperty.Create(nameof(HasLine), typeof(bool), typeof(InetNavigationBar), true);

        public INavigation NavigationPage
        {
            get { return (INavigation)GetValue(NavigationPageProperty); }
            set { SetValue(NavigationPageProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public Theme NavigationTheme
        {
            get { return (Theme)GetValue(ThemeProperty); }
            set { SetValue(ThemeProperty, value); }
        }

        public Color NavigationBarColor
        {
            get { return (Color)GetValue(NavigationBarColorProperty); }
            set { SetValue(NavigationBarColorProperty, value); }
        }

        public string LeftIconImage
        {
            get { return (string)GetValue(LeftIconImageProperty); }
            set { SetValue(LeftIconImageProperty, value); }
        }

        public bool HasLeftIcon
        {
            get { return (bool)GetValue(HasLeftIconProperty); }
            set { SetValue(HasLeftIconProperty, value); }
        }

        public string RightIconImage
        {
            get { return (string)GetValue(RightIconImageProperty); }
            set { SetValue(RightIconImageProperty, value); }
        }

        public bool HasRightIcon
        {
            get { return (bool)GetValue(HasRightIconProperty); }
            set { SetValue(HasRightIconProperty, value); }
        }

        public NavigationAction LeftIconAction
        {
            get { return (NavigationAction)GetValue(LeftIconActionProperty); }
            set { SetValue(LeftIconActionProperty, value); }
        }

        public NavigationAction RightIconAction
        {
            get { return (NavigationAction)GetValue(RightIconActionProperty); }
            set { SetValue(RightIconActionProperty, value); }
        }

        public ICommand LeftIconCommand
        {
            get { return (ICommand)GetValue(LeftIconCommandProperty); }
            set { SetValue(LeftIconCommandProperty, value); }
        }

        public ICommand RightIconCommand
        {
            get { return (ICommand)GetValue(RightIconCommandProperty); }
            set { SetValue(RightIconCommandProperty, value); }
        }

        public bool ShowLogo
        {
            get { return (bool)GetValue(ShowLogoProperty); }
            set { SetValue(ShowLogoProperty, value); }
        }

        public string LogoImage
        {
            get { return (string)GetValue(LogoImageProperty); }
            set { SetValue(LogoImageProperty, value); }
        }

        public bool HasLogoTap
        {
            get { return (bool)GetValue(HasLogoTapProperty); }
            set { SetValue(HasLogoTapProperty, value); }
        }

        public bool HasLine
        {
            get { return (bool)GetValue(HasLineProperty); }
            set { SetValue(HasLineProperty, value); }
        }

        /// <summary>
        /// Runs before the Back and Close actions leave the page.
        /// </summary>
        public ICommand PreBackwardNavigationCommand { get; set; }

        /// <summary>
        /// These are raised on a tap before the side's command runs. A handler cannot stop the
        /// command.
        /// </summary>
        public event EventHandler OnLeftIconClicked;
        public event EventHandler OnRightIconClicked;

        public InetNavigationBar()
        {
            InitializeComponent();

            // The inner grid binds to the bar; the bar keeps the page's context for the bindings
            // the page sets on it.
            GridNavigationBar.BindingContext = this;
            // The theme callback does not run for the default Light, so the light style and the
            // white background are applied here.
            ApplyTheme(NavigationTheme);
        }

        /// <summary>
        /// The navigation bar of a page: the one named "NavigationBar", or the first one among the
        /// children of its content. A navigation page answers with its top page's bar.
        /// </summary>
        public static InetNavigationBar GetNavigationBar(Page page)
        {
            // A navigation page is unwrapped through CurrentPage, recursively, so nested
            // navigation pages resolve to the innermost page.
            if (page is NavigationPage navigationPage)
            {
                return GetNavigationBar(navigationPage.CurrentPage);
            }

            if (page is ContentPage contentPage)
            {
                // The name lookup runs first. The fallback searches only the direct children of
                // the content, and only when the content is a Layout<View>. A bar nested deeper,
                // or any other kind of page, yields null.
                return contentPage.FindByName<InetNavigationBar>("NavigationBar")
                    ?? (contentPage.Content as Layout<View>)?.Children.OfType<InetNavigationBar>().FirstOrDefault();
            }

            return null;
        }

        private void ApplyTheme(Theme theme)
        {
            // Any value other than Dark, Gray and Light gets the light text style on a transparent
            // background.
            switch (theme)
            {
                case Theme.Dark:
                    TitleLabel.Style = Application.Current.Resources["SolrivikNavigationBarDarkTextStyle"] as Style;
                    // The theme overwrites NavigationBarColor. A colour set before the theme is
                    // lost, while one set after it stays.
                    NavigationBarColor = (Color)Application.Current.Resources["ColorDarkGrayHeader"];
                    break;
                case Theme.Gray:
                    TitleLabel.Style = Application.Current.Resources["SolrivikNavigationBarGrayTextStyle"] as Style;
                    NavigationBarColor = (Color)Application.Current.Resources["ColorLightGrayHeader"];
                    break;
                case Theme.Light:
                    TitleLabel.Style = Application.Current.Resources["SolrivikNavigationBarLightTextStyle"] as Style;
                    NavigationBarColor = Color.White;
                    break;
                default:
                    TitleLabel.Style = Application.Current.Resources["SolrivikNavigationBarLightTextStyle"] as Style;
                    NavigationBarColor = Color.Transparent;
                    break;
            }
        }

        private void OnLeftIconTap(object sender, EventArgs e)
        {
            // The event is raised first and then the command. Either may be null, and both run
            // when both are present.
            OnLeftIconClicked?.Invoke(this, e);
            LeftIconCommand?.Execute(null);
        }

        private void OnRightIconTap(object sender, EventArgs e)
        {
            OnRightIconClicked?.Invoke(this, e);
            RightIconCommand?.Execute(null);
        }

        private void OnLogoTap(object sender, EventArgs e)
        {
            // With HasLogoTap false, the tap is ignored.
            if (HasLogoTap)
            {
                Facades.Get<IPageService>().OpenInetHome(true);
            }
        }

        private static void OnLeftIconActionChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var navigationBar = (InetNavigationBar)bindable;
            // The image and the command come from the same action. For None they are an empty
            // string, so HasLeftIcon becomes false, and a null command.
            navigationBar.LeftIconImage = GetActionImage((NavigationAction)newValue);
            navigationBar.LeftIconCommand = navigationBar.GetActionCommand((NavigationAction)newValue);
        }

        private static void OnRightIconActionChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var navigationBar = (InetNavigationBar)bindable;
            navigationBar.RightIconImage = GetActionImage((NavigationAction)newValue);
            navigationBar.RightIconCommand = navigationBar.GetActionCommand((NavigationAction)newValue);
        }

        private static string GetActionImage(NavigationAction action)
        {
            switch (action)
            {
                case NavigationAction.Back:
                    return "ic_left.png";
                case NavigationAction.Close:
                // Close and Home share the close icon but get different commands.
                case NavigationAction.Home:
                    return "ic_close.png";
                case NavigationAction.Search:
                    return "ic_search.png";
                default:
                    return string.Empty;
            }
        }

        private ICommand GetActionCommand(NavigationAction action)
        {
            switch (action)
            {
                case NavigationAction.Back:
                    // Each action change builds a new Command bound to this bar's Back or Close.
                    return new Command(Back);
                case NavigationAction.Close:
                    return new Command(Close);
                case NavigationAction.Home:
                    return new Command(() => Facades.Get<IPageService>().OpenInetHome(true));
                case NavigationAction.Search:
                    // The async lambda becomes an async void action, so Execute returns at the
                    // first await, before the navigation finishes.
                    return new Command(async () => await NavigationServiceFacade.NavigateAsync(RoutesConstants.SEARCH_ROUTE));
                default:
                    return null;
            }
        }

        /// <summary>
        /// Pops the page; the first page of the stack goes back to the home instead.
        /// </summary>
        public void Back()
        {
            // The pre-navigation command runs even when Back ends up opening the home instead of
            // popping.
            PreBackwardNavigationCommand?.Execute(null);

            // With a null NavigationPage or stack, the lifted comparison is false. For example, a
            // stack count of 1 (only the root) is not popped. A modal count of 0 then leads to the
            // home.
            if (NavigationPage?.NavigationStack?.Count > 1)
            {
                // The pop is not awaited, so Back returns before it completes.
                NavigationPage.PopAsync();
            }
            else if (NavigationPage?.ModalStack?.Count > 0)
            {
                NavigationPage.PopModalAsync();
            }
            else
            {
                Facades.Get<IPageService>().OpenInetHome(true);
            }
        }

        /// <summary>
        /// Closes the modal page, or goes back to INET when there is none.
        /// </summary>
        public void Close()
        {
            PreBackwardNavigationCommand?.Execute(null);

            // Close ignores the navigation stack: it pops only a modal page. Otherwise it calls
            // OpenInet, which is a different method from the OpenInetHome that Back uses.
            if (NavigationPage?.ModalStack?.Count > 0)
            {
                NavigationPage.PopModalAsync();
            }
            else
            {
                Facades.Get<IPageService>().OpenInet(true);
            }
        }
    }
}
