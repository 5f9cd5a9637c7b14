/*
 * Provides a reusable Xamarin.Forms header bar that shows a title or logo, optional left and right
 * icons, and a themed background. Assigning a NavigationAction to either side runs
 * OnActionChanged, which picks an icon file and a command. Storing the icon then turns the
 * matching HasLeftIcon or HasRightIcon flag on or off. The Back, Close and Home commands use the
 * INavigation bound to NavigationPage and fall back to IPageService through Facades when its
 * stacks cannot be used. Pages find the bar with GetNavigationBar and hand a back press to
 * BackwardNavigation, which runs the command behind a Close or Home action.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WeShareNavigationBar : Grid
    {
        /// <summary>
        /// Navigation context the action commands pop from; while it is null, Back falls through to
        /// Close and Close opens the service page.
        /// </summary>
        public static readonly BindableProperty NavigationPageProperty =
            BindableProperty.Create(
                propertyName: "NavigationPage",
                returnType: typeof(INavigation),
                declaringType: typeof(WeShareNavigationBar),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay);

        public INavigation NavigationPage
        {
            get { return (INavigation)GetValue(NavigationPageProperty); }
            set { SetValue(NavigationPageProperty, value); }
        }

        /// <summary>
        /// Icon file for the left slot; when it changes, the handler below recomputes HasLeftIcon,
        /// so that flag is not normally set by hand.
        /// </summary>
        public static readonly BindableProperty LeftIconImageProperty =
            BindableProperty.Create(
                propertyName: "LeftIconImage",
                returnType: typeof(string),
                declaringType: typeof(WeShareNavigationBar),
                defaultValue: string.Empty,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindableObject, oldValue, newValue) =>
                {
                    var navigationBar = bindableObject as WeShareNavigationBar;
                    // Null, empty or whitespace gives false; "ic_left.png" gives true.
                    navigationBar.HasLeftIcon = !string.IsNullOrWhiteSpace(navigationBar.LeftIconImage);
                });

        public string LeftIconImage
        {
            get { return (string)GetValue(LeftIconImageProperty); }
            set { SetValue(LeftIconImageProperty, value); }
        }

        public static readonly BindableProperty HasLeftIconProperty =
            BindableProperty.Create(
                propertyName: "HasLeftIcon",
                returnType: typeof(bool),
                declaringType: typeof(WeShareNavigationBar),
                defaultValue: false,
                defaultBindingMode: BindingMode.TwoWay);

        public bool HasLeftIcon
        {
            get { return (bool)GetValue(HasLeftIconProperty); }
            set { SetValue(HasLeftIconProperty, value); }
        }

        /// <summary>
        /// Defaults to true, unlike the icon flags, so a bar shows its line unless a page sets this
        /// to false.
        /// </summary>
        public static readonly BindableProperty HasLineProperty =
            BindableProperty.Create(
                propertyName: "HasLine",
                returnType: typeof(bool),
                declaringType: typeof(WeShareNavigationBar),
                defaultValue: true,
                defaultBindingMode: BindingMode.TwoWay);

        public bool HasLine
        {
            get { return (bool)GetValue(HasLineProperty); }
            set { SetValue(HasLineProperty, value); }
        }

        public static readonly BindableProperty RightIconImageProperty =
            BindableProperty.Create(
                propertyName: "RightIconImage",
                returnType: typeof(string),
                declaringType: typeof(WeShareNavigationBar),
                defaultValue: string.Empty,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindableObject, oldValue, newValue) =>
                {
                    var navigationBar = bindableObject as WeShareNavigationBar;
                    // Same rule as the left side: null, empty or whitespace hides the right icon.
                    navigationBar.HasRightIcon = !string.IsNullOrWhiteSpace(navigationBar.RightIconImage);
                });

        public string RightIconImage
        {
            get { return (string)GetValue(RightIconImageProperty); }
            set { SetValue(RightIconImageProperty, value); }
        }

        public static readonly BindableProperty HasRightIconProperty =
            BindableProperty.Create(
                propertyName: "HasRightIcon",
                returnType: typeof(bool),
                declaringType: typeof(WeShareNavigationBar),
                defaultValue: false,
                defaultBindingMode: BindingMode.OneWay);

        public bool HasRightIcon
        {
            get { return (bool)GetValue(HasRightIconProperty); }
            set { SetValue(HasRightIconProperty, value); }
        }

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(
                propertyName: "Title",
                returnType: typeof(string),
                declaringType: typeof(WeShareNavigationBar),
                defaultValue: string.Empty,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindableObject, oldValue, newValue) =>
                {
                    // Because the default is string.Empty, the old value is null only after Title
                    // was explicitly set to null, so "" to "Inicio" leaves ShowLogo unchanged
                    // while null to "Inicio" clears it.
                    if (oldValue == null && newValue != null)
                    {
                        ((WeShareNavigationBar)bindableObject).ShowLogo = false;
                    }
                });

        public string Title
        {
            get
            {
                // Reading a null Title has a side effect: it sets ShowLogo to true, and the
                // inverse converter in the XAML then hides TitleLabel. ShowLogo goes back to false
                // when Title changes from null to a value.
                if (GetValue(TitleProperty) == null)
                {
                    ShowLogo = true;
                    return string.Empty;
                }
                return (string)GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }


        /// <summary>
        /// Registered under the name "NavigationTheme" to match the CLR property below, although
        /// the field itself is named ThemeProperty.
        /// </summary>
        public static readonly BindableProperty ThemeProperty =
            BindableProperty.Create(
                propertyName: "NavigationTheme",
                returnType: typeof(Theme),
                declaringType: typeof(WeShareNavigationBar),
                defaultValue: Theme.Light,
                defaultBindingMode: BindingMode.TwoWay);

        public Theme NavigationTheme
        {
            get { return (Theme)GetValue(ThemeProperty); }
            set
            {
                // The styling runs before the value is stored, so TitleLabel and
                // NavigationBarColor are already updated when the property change is raised; any
                // value other than Light or Gray is treated as Dark.
                if (value.Equals(Theme.Light))
                {
                    ApplyLightTheme();
                }
                else if (value.Equals(Theme.Gray))
                {
                    ApplyGrayTheme();
                }
                else
                {
                    ApplyDarkTheme();
                }
                SetValue(ThemeProperty, value);
            }
        }

        /// <summary>
        /// Written by the Apply*Theme methods; a colour set directly afterwards stays in place
        /// until NavigationTheme is assigned again.
        /// </summary>
        public static readonly BindableProperty NavigationBarColorProperty =
            BindableProperty.Create(
                propertyName: "NavigationBarColor",
                returnType: typeof(Color),
                declaringType: typeof(WeShareNavigationBar),
                defaultValue: Color.White,
                defaultBindingMode: BindingMode.TwoWay);

        public Color NavigationBarColor
        {
            get { return (Color)GetValue(NavigationBarColorProperty); }
            set
            {
                SetValue(NavigationBarColorProperty, value);
            }
        }

        public static readonly BindableProperty ShowLogoProperty =
            BindableProperty.Create(
                propertyName: "ShowLogo",
                returnType: typeof(bool),
                declaringType: typeof(WeShareNavigationBar),
                defaultValue: false,
                defaultBindingMode: BindingMode.TwoWay);

        public bool ShowLogo
        {
            get { return (bool)GetValue(ShowLogoProperty); }
            set
            {
                SetValue(ShowLogoProperty, value);
            }
        }

        /// <summary>
        /// Changing this property replaces both LeftIconImage and LeftIconCommand through
        /// OnLeftIconActionChanged, so a page that also sets those directly should set them after
        /// the action.
        /// </summary>
        public static readonly BindableProperty LeftIconActionProperty =
            BindableProperty.Create(
                propertyName: "LeftIconAction",
                returnType: typeof(NavigationAction),
                declaringType: typeof(WeShareNavigationBar),
                defaultValue: NavigationAction.None,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnLeftIconActionChanged);

        public NavigationAction LeftIconAction
        {
            get { return (NavigationAction)GetValue(LeftIconActionProperty); }
            set
            {
                SetValue(LeftIconActionProperty, value);
            }
        }

        public static readonly BindableProperty RightIconActionProperty =
            BindableProperty.Create(
                propertyName: "RightIconAction",
                returnType: typeof(NavigationAction),
                declaringType: typeof(WeShareNavigationBar),
                defaultValue: NavigationAction.None,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: OnRightIconActionChanged);

        public NavigationAction RightIconAction
        {
            get { return (NavigationAction)GetValue(RightIconActionProperty); }
            set
            {
                SetValue(RightIconActionProperty, value);
            }
        }

        /// <summary>
        /// Raised by the tap handlers with this control as sender, independently of whichever
        /// action command is assigned.
        /// </summary>
        public event System.EventHandler OnLeftIconClicked;
        public event System.EventHandler OnRightIconClicked;

        /// <summary>
        /// Filled by OnLeftIconActionChanged; it stays null for None, Map and CustomBack, so those
        /// actions depend on the click events instead.
        /// </summary>
        public static readonly BindableProperty LeftIconCommandProperty =
            BindableProperty.Create(
                propertyName: "LeftIconCommand",
                returnType: typeof(ICommand),
                declaringType: typeof(WeShareNavigationBar),
                defaultValue: null,
                defaultBindingMode: BindingMode.OneWay);

        public ICommand LeftIconCommand
        {
            get { return (ICommand)GetValue(LeftIconCommandProperty); }
            set { SetValue(LeftIconCommandProperty, value); }
        }

        public static readonly BindableProperty RightIconCommandProperty =
            BindableProperty.Create(
                propertyName: "RightIconCommand",
                returnType: typeof(ICommand),
                declaringType: typeof(WeShareNavigationBar),
                defaultValue: null,
                defaultBindingMode: BindingMode.TwoWay);

        public ICommand RightIconCommand
        {
            get { return (ICommand)GetValue(RightIconCommandProperty); }
            set { SetValue(RightIconCommandProperty, value); }
        }

        private void ApplyDarkTheme()
        {
            // The ResourceDictionary indexer throws if the key is missing, and the "as Style" cast
            // yields null if the entry is not a Style.
            TitleLabel.Style = Application.Current.Resources["SolrivikNavigationBarDarkTextStyle"] as Style;
            NavigationBarColor = (Color)Application.Current.Resources["ColorDarkGrayHeader"];
        }

        private void ApplyGrayTheme()
        {
            TitleLabel.Style = Application.Current.Resources["SolrivikNavigationBarGrayTextStyle"] as Style;
            NavigationBarColor = (Color)Application.Current.Resources["ColorLightGrayHeader"];
        }

        private void ApplyLightTheme()
        {
            TitleLabel.Style = Application.Current.Resources["SolrivikNavigationBarLightTextStyle"] as Style;
            NavigationBarColor = Color.White;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WeShareNavigationBar"/> class.
        /// </summary>
        public WeShareNavigationBar()
        {
            // InitializeComponent must run first because it creates GridNavigationBar and
            // TitleLabel, which the next line and the theme methods use.
            InitializeComponent();

            // Only the inner grid binds to the control itself, so the XAML template reads these
            // properties while the outer Grid keeps the page's inherited BindingContext for
            // bindings set on the control.
            this.GridNavigationBar.BindingContext = this;
        }

        /// <summary>
        /// Handler de navegación izquierda
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void OnLeftIconTap(object sender, System.EventArgs e)
        {
            OnLeftIconClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Handler de navegación derecha
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">EventArgs</param>
        private void OnRightIconTap(object sender, System.EventArgs e)
        {
            OnRightIconClicked?.Invoke(this, e);
        }

        private void OnLogoTap(object sender, System.EventArgs e)
        {
        }

        private static void OnLeftIconActionChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Left and right share the same mapping, so both sides show the same icon and command
            // for the same action.
            var selection = OnActionChanged((NavigationAction)newValue, bindable);
            ((WeShareNavigationBar)bindable).LeftIconImage = selection.Key;
            ((WeShareNavigationBar)bindable).LeftIconCommand = selection.Value;
        }

        private static void OnRightIconActionChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var selection = OnActionChanged((NavigationAction)newValue, bindable);
            ((WeShareNavigationBar)bindable).RightIconImage = selection.Key;
            ((WeShareNavigationBar)bindable).RightIconCommand = selection.Value;
        }

        /// <summary>
        /// Returns the icon file as Key and the command as Value; None, or any value without a
        /// case, yields an empty string and null, which hides that icon.
        /// </summary>
        private static KeyValuePair<string, ICommand> OnActionChanged(NavigationAction action, BindableObject bindable)
        {
            var selectedImage = string.Empty;
            ICommand selectedCommand = null;

            switch (action)
            {
                case NavigationAction.Back:
                    {
                        selectedImage = "ic_left.png";
                        // The lambda captures the bindable, so the command always acts on the bar
                        // whose action was set.
                        selectedCommand = new Command(() => Back(bindable));
                        break;
                    }
                case NavigationAction.Close:
                    {
                        // The theme is read when the action is assigned, so NavigationTheme has to
                        // be set before a Close action to get the dark icon; changing the theme
                        // later does not swap it.
                        if (((WeShareNavigationBar)bindable).NavigationTheme.Equals(Theme.Dark))
                        {
                            selectedImage = "icon_close.png";
                        }
                        else
                        {
                            selectedImage = "ic_close.png";
                        }

                        selectedCommand = new Command(() => Close(bindable));
                        break;
                    }
                case NavigationAction.Home:
                    {
                        // Home reuses the light close icon but runs Home rather than Close.
                        selectedImage = "ic_close.png";
                        selectedCommand = new Command(() => Home(bindable));
                        break;
                    }
                // Map and CustomBack only supply an image, leaving the command null.
                case NavigationAction.Map:
                    {
                        selectedImage = "ic_location_gray.png";
                        break;
                    }
                case NavigationAction.CustomBack:
                    {
                        selectedImage = "ic_left.png";
                        break;
                    }
            }

            return new KeyValuePair<string, ICommand>(selectedImage, selectedCommand);
        }

        private static void Close(BindableObject bindable)
        {
            var navigationBar = (WeShareNavigationBar)bindable;
            // The null-conditional chain makes a missing bar, NavigationPage or ModalStack compare
            // as false, so those cases open the service page instead of popping.
            if (navigationBar?.NavigationPage?.ModalStack?.Count > 0)
            {
                navigationBar.NavigationPage.PopModalAsync();
            }
            else
            {
                // With no modal page to pop, control passes to the page service, which opens its
                // main page with the true argument.
                Facades.Get<IPageService>().OpenInet(true);
            }
        }
        private static void Home(BindableObject bindable)
        {
            // Ignores the bindable and the navigation stacks entirely.
            Facades.Get<IPageService>().OpenInetHome(true);
        }

        private static void Back(BindableObject bindable)
        {
            var navigationBar = (WeShareNavigationBar)bindable;

            // A stack of exactly one page has nothing to pop to, so the home page is opened; for
            // example, a stack of 3 pages falls to the next branch and pops to 2.
            if (navigationBar?.NavigationPage?.NavigationStack?.Count == 1)
            {
                //Back to Home
                Facades.Get<IPageService>().OpenInetHome(true);
            }
            else if (navigationBar?.NavigationPage?.NavigationStack?.Count > 0)
            {
                //Just pop current page
                navigationBar.NavigationPage.PopAsync();
            }
            else
            {
                //Close current webview
                Close(bindable);
            }
        }

        /// <summary>
        /// Only Close or Home on the left, or Close on the right, count; Back is excluded, so a
        /// Back action leaves the back press to the caller.
        /// </summary>
        public bool BackwardNavigationCanBeHandled()
        {
            return
                LeftIconAction == NavigationAction.Close
                || LeftIconAction == NavigationAction.Home
                || RightIconAction == NavigationAction.Close;
        }

        public bool BackwardNavigation()
        {
            if (BackwardNavigationCanBeHandled())
            {
                // The left side wins when both sides qualify, so Home on the left and Close on the
                // right runs only the left command.
                if (LeftIconAction == NavigationAction.Close || LeftIconAction == NavigationAction.Home)
                {
                    LeftIconCommand?.Execute(null);
                }
                else
                {
                    RightIconCommand?.Execute(null);
                }

                // True tells the caller the back press was handled once the check passes, whether
                // or not the command was non-null.
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the bar of a ContentPage, or of the top page of a NavigationPage, and null for
        /// any other page type or for content that is not a Layout&lt;View&gt;.
        /// </summary>
        public static WeShareNavigationBar GetNavigationBar(Page page)
        {
            if (page is ContentPage)
            {
                var cPage = page as ContentPage;
                var content = cPage.Content as Layout<View>;
                if (content != null) //Si la página contiene una navigation bar, devolvemos la referencia a ella
                {
                    // The exact type comparison matches only direct children whose type is exactly
                    // WeShareNavigationBar, not subclasses or deeper descendants.
                    return content.Children?.FirstOrDefault(c => c.GetType() == typeof(WeShareNavigationBar)) as WeShareNavigationBar
                        //if we aren't able to find the navigation bar by the type, check again by the name
                        ?? content.FindByName<WeShareNavigationBar>("NavigationBar");
                }
            }
            else if (page is NavigationPage && page.Navigation.NavigationStack.Any())
            {
                // Recurses with the last page on the stack, the visible one; a nested
                // NavigationPage is unwrapped the same way.
                return GetNavigationBar(page.Navigation.NavigationStack.LastOrDefault());
            }

            return null;
        }

        /// <summary>
        /// Public entry point so page code can run the same close logic as the icon.
        /// </summary>
        public void Close()
        {
            Close(this);
        }

        /// <summary>
        /// Public entry point for the same stack-based back logic that the Back icon command uses.
        /// </summary>
        public void Back()
        {
            Back(this);
        }

        /// <summary>
        /// None leaves an icon slot empty; each other value is mapped to an image, and Back, Close
        /// and Home are also mapped to a command, in OnActionChanged.
        /// </summary>
        public enum NavigationAction
        {
            None,
            Back,
            Close,
            Home,
            Map,
            CustomBack
        }
    }
}
