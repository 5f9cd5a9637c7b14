/*
 * Provides a header bar control: a Grid whose bindable properties set its left and right icons, a
 * right-side label, a title, a background color and Android status-bar padding. Choosing a
 * NavigationAction for an icon side makes OnActionChanged supply that side's image path and
 * command, and the image change in turn updates HasLeftIcon or HasRightIcon. Back hides the
 * keyboard, waits briefly and pops the pushed page stack, falling back to Close. Close pops a
 * modal page or, when there is none, opens the home page through IPageService. BackwardNavigation
 * lets callers run the left or right icon's command from code.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Effects;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Services.Keyboard;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.ContentViews
{
    [Xamarin.Forms.Internals.Preserve(AllMembers = true)]
    public partial class BCNavigationBar : Grid
    {
        private static Logger logger = LoggerFactory.GetLogger("BCNavigationBar");

        /// <summary>
        /// Raised by OnLeftIconTap; it is independent of LeftIconAction and LeftIconCommand, which
        /// this class sets without touching the event.
        /// </summary>
        public event EventHandler OnLeftIconClicked;
        public event EventHandler OnRightIconClicked;

        /// <summary>
        /// Preset for one icon side: Close and Back each bring an image file name and a command
        /// from OnActionChanged, while None clears the image to empty and the command to null.
        /// </summary>
        public enum NavigationAction
        {
            None,
            Close,
            Back
        }

        /// <summary>
        /// Navigation object used by Close and Back to pop pages; when it is null, Close opens the
        /// home page and Back falls through to Close.
        /// </summary>
        public static readonly BindableProperty NavigationPageProperty =
            BindableProperty.Create(
                 propertyName: nameof(NavigationPage),
                 returnType: typeof(INavigation),
                 declaringType: typeof(BCNavigationBar),
                 defaultBindingMode: BindingMode.OneWay
             );

        public INavigation NavigationPage
        {
            get
            {
                return (INavigation)GetValue(NavigationPageProperty);
            }
            set
            {
                SetValue(NavigationPageProperty, value);
            }
        }

        public static readonly BindableProperty LeftIconImageProperty =
            BindableProperty.Create(
                 propertyName: nameof(LeftIconImage),
                 returnType: typeof(string),
                 declaringType: typeof(BCNavigationBar),
                 defaultValue: string.Empty,
                 defaultBindingMode: BindingMode.OneWay,
                 propertyChanged: (bindableObject, oldValue, newValue) =>
                 {
                     // Keeps HasLeftIcon in step with the image path: a null, empty or
                     // whitespace-only path, such as the empty string set for
                     // NavigationAction.None, makes it false, while "ic_close_black.png" makes it
                     // true.
                     BCNavigationBar bcNavigationBar = (BCNavigationBar)bindableObject;
                     bcNavigationBar.HasLeftIcon = !string.IsNullOrWhiteSpace(bcNavigationBar.LeftIconImage);
                 }
             );

        public string LeftIconImage
        {
            get
            {
                return (string)GetValue(LeftIconImageProperty);
            }
            set
            {
                SetValue(LeftIconImageProperty, value);
            }
        }

        /// <summary>
        /// Normally derived from LeftIconImage by that property's callback; a direct set lasts only
        /// until the image changes again.
        /// </summary>
        public static readonly BindableProperty HasLeftIconProperty =
                BindableProperty.Create(
                     propertyName: nameof(HasLeftIcon),
                     returnType: typeof(bool),
                     declaringType: typeof(BCNavigationBar),
                     defaultValue: false,
                     defaultBindingMode: BindingMode.OneWay
             );

        public bool HasLeftIcon
        {
            get
            {
                return (bool)GetValue(HasLeftIconProperty);
            }
            set
            {
                SetValue(HasLeftIconProperty, value);
            }
        }
        public static readonly BindableProperty RightIconImageProperty =
                BindableProperty.Create(
                 propertyName: nameof(RightIconImage),
                 returnType: typeof(string),
                 declaringType: typeof(BCNavigationBar),
                 defaultValue: string.Empty,
                 defaultBindingMode: BindingMode.OneWay,
                 propertyChanged: (bindableObject, oldValue, newValue) =>
                 {
                     // Same rule for the right side: a blank RightIconImage makes HasRightIcon
                     // false, any other path makes it true.
                     BCNavigationBar bcNavigationBar = (BCNavigationBar)bindableObject;
                     bcNavigationBar.HasRightIcon = !string.IsNullOrWhiteSpace(bcNavigationBar.RightIconImage);
                 }
             );

        public string RightIconImage
        {
            get
            {
                return (string)GetValue(RightIconImageProperty);
            }
            set
            {
                SetValue(RightIconImageProperty, value);
            }
        }

        /// <summary>
        /// Unlike HasLeftIcon, this binds TwoWay by default, so a bound source also receives the
        /// value computed from RightIconImage.
        /// </summary>
        public static readonly BindableProperty HasRightIconProperty =
        BindableProperty.Create(
             propertyName: nameof(HasRightIcon),
             returnType: typeof(bool),
             declaringType: typeof(BCNavigationBar),
             defaultValue: false,
             defaultBindingMode: BindingMode.TwoWay
     );

        public bool HasRightIcon
        {
            get
            {
                return (bool)GetValue(HasRightIconProperty);
            }
            set
            {
                SetValue(HasRightIconProperty, value);
            }
        }

        public static readonly BindableProperty RightLabelTextProperty =
            BindableProperty.Create(
                 propertyName: nameof(RightLabelText),
                 returnType: typeof(string),
                 declaringType: typeof(BCNavigationBar),
                 defaultValue: string.Empty,
                 defaultBindingMode: BindingMode.OneWay
             );

        public string RightLabelText
        {
            get
            {
                return (string)GetValue(RightLabelTextProperty);
            }
            set
            {
                SetValue(RightLabelTextProperty, value);
            }
        }

        /// <summary>
        /// Defaults to true; the default raises no propertyChanged, so RightLabelEnabledChanged
        /// first runs only when the value is actually set.
        /// </summary>
        public static readonly BindableProperty RightLabelEnabledProperty =
            BindableProperty.Create(
                 propertyName: nameof(RightLabelEnabled),
                 returnType: typeof(bool),
                 declaringType: typeof(BCNavigationBar),
                 defaultValue: true,
                 defaultBindingMode: BindingMode.OneWay,
                 propertyChanged: RightLabelEnabledChanged
             );

        public bool RightLabelEnabled
        {
            get
            {
                return (bool)GetValue(RightLabelEnabledProperty);
            }
            set
            {
                SetValue(RightLabelEnabledProperty, value);
            }
        }

        /// <summary>
        /// Mirrors the flag onto RightLabel: enabled gives the ColorWhiteBoostTheChange text color,
        /// disabled gives ColorIndicatorBoostTheChange, both read from
        /// Application.Current.Resources on each change.
        /// </summary>
        private static void RightLabelEnabledChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((BCNavigationBar)bindable).RightLabel.IsEnabled = (bool)newValue;
            ((BCNavigationBar)bindable).RightLabel.TextColor = (bool)newValue ?
                (Color)Application.Current.Resources["ColorWhiteBoostTheChange"]
                : (Color)Application.Current.Resources["ColorIndicatorBoostTheChange"];
        }

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(
                 propertyName: nameof(Title),
                 returnType: typeof(string),
                 declaringType: typeof(BCNavigationBar),
                 defaultValue: string.Empty,
                 defaultBindingMode: BindingMode.OneWay
             );

        public string Title
        {
            get
            {
                // A null title, for example from a binding to a null source value, is returned as
                // the empty string.
                return GetValue(TitleProperty) == null ? string.Empty : (string)GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        /// <summary>
        /// The default color is read from Application.Current.Resources when this static field is
        /// initialized, so the application and its ColorWhiteBoostTheChange resource must exist
        /// before the class is first used.
        /// </summary>
        public static readonly BindableProperty NavigationBarColorProperty =
            BindableProperty.Create(
                 propertyName: nameof(NavigationBarColor),
                 returnType: typeof(Color),
                 declaringType: typeof(BCNavigationBar),
                 defaultValue: (Color)Application.Current.Resources["ColorWhiteBoostTheChange"],
                 defaultBindingMode: BindingMode.OneWay
             );

        public Color NavigationBarColor
        {
            get
            {
                return (Color)GetValue(NavigationBarColorProperty);
            }
            set
            {
                SetValue(NavigationBarColorProperty, value);
            }
        }

        public static readonly BindableProperty WindowLimitsDroidProperty =
            BindableProperty.Create(
                 propertyName: nameof(WindowLimitsDroid),
                 returnType: typeof(bool),
                 declaringType: typeof(BCNavigationBar),
                 defaultValue: false,
                 defaultBindingMode: BindingMode.OneWay,
                 propertyChanged: (bindableObject, oldValue, newValue) =>
                 {
                     // Runs the CLR setter so bindings and SetValue apply the same effect logic.
                     ((BCNavigationBar)bindableObject).WindowLimitsDroid = (bool)newValue;
                 }
             );

        public bool WindowLimitsDroid
        {
            get
            {
                return (bool)GetValue(WindowLimitsDroidProperty);
            }
            set
            {
                // The status-bar padding is removed only when this is true on Android. In every
                // other case the setter makes sure one StatusBar padding effect is present. A
                // binding or a direct SetValue on WindowLimitsDroidProperty reaches this logic
                // through the property's propertyChanged callback.
                if (value && Device.RuntimePlatform == Device.Android)
                {
                    // Only an effect whose options are StatusBar is removed; SafeAreaPaddingEffect
                    // instances with other options stay in place.
                    SafeAreaPaddingEffect effect =
                        GridNavigationBar.Effects.FirstOrDefault(e => e is SafeAreaPaddingEffect pEffect && pEffect.SafeAreaOptions == SafeAreaOptions.StatusBar) as SafeAreaPaddingEffect;
                    if (effect != null)
                    {
                        GridNavigationBar.Effects.Remove(effect);
                    }
                }
                else
                {
                    // Adds only when no StatusBar effect is found, so repeated false assignments
                    // do not stack a second one.
                    if (GridNavigationBar.Effects.FirstOrDefault(e => e is SafeAreaPaddingEffect pEffect && pEffect.SafeAreaOptions == SafeAreaOptions.StatusBar) is null)
                    {
                        GridNavigationBar.Effects.Add(new SafeAreaPaddingEffect() { SafeAreaOptions = SafeAreaOptions.StatusBar });
                    }
                }
                // When reached from the propertyChanged callback the stored value already equals
                // this one, so SetValue raises no second change and the callback does not loop.
                SetValue(WindowLimitsDroidProperty, value);
            }
        }


        /// <summary>
        /// Filled in by OnLeftIconActionChanged and run by BackwardNavigation; its TwoWay default
        /// mode pushes that generated command back to a bound source.
        /// </summary>
        public static readonly BindableProperty LeftIconCommandProperty =
            BindableProperty.Create(
                 propertyName: nameof(LeftIconCommand),
                 returnType: typeof(System.Windows.Input.ICommand),
                 declaringType: typeof(BCNavigationBar),
                 defaultBindingMode: BindingMode.TwoWay
             );

        public System.Windows.Input.ICommand LeftIconCommand
        {
            get
            {
                return (System.Windows.Input.ICommand)GetValue(LeftIconCommandProperty);
            }
            set
            {
                SetValue(LeftIconCommandProperty, value);
            }
        }

        /// <summary>
        /// Filled in by OnRightIconActionChanged; BackwardNavigation runs it only when the left
        /// action is neither Close nor Back and the right action is Close.
        /// </summary>
        public static readonly BindableProperty RightIconCommandProperty =
            BindableProperty.Create(
                 propertyName: nameof(RightIconCommand),
                 returnType: typeof(System.Windows.Input.ICommand),
                 declaringType: typeof(BCNavigationBar),
                 defaultBindingMode: BindingMode.OneWay
             );

        public System.Windows.Input.ICommand RightIconCommand
        {
            get
            {
                return (System.Windows.Input.ICommand)GetValue(RightIconCommandProperty);
            }
            set
            {
                SetValue(RightIconCommandProperty, value);
            }
        }
        /// <summary>
        /// The callback runs only when the value actually changes, so a bar left at the None
        /// default keeps whatever LeftIconImage and LeftIconCommand it was given directly.
        /// </summary>
        public static readonly BindableProperty LeftIconActionProperty =
            BindableProperty.Create(
                 propertyName: nameof(LeftIconAction),
                 returnType: typeof(NavigationAction),
                 declaringType: typeof(BCNavigationBar),
                 defaultValue: NavigationAction.None,
                 defaultBindingMode: BindingMode.OneWay,
                 propertyChanged: OnLeftIconActionChanged
             );

        public NavigationAction LeftIconAction
        {
            get
            {
                return (NavigationAction)GetValue(LeftIconActionProperty);
            }
            set
            {
                SetValue(LeftIconActionProperty, value);
            }
        }

        public static readonly BindableProperty RightIconActionProperty =
                BindableProperty.Create(
                     propertyName: nameof(RightIconAction),
                     returnType: typeof(NavigationAction),
                     declaringType: typeof(BCNavigationBar),
                     defaultValue: NavigationAction.None,
                     defaultBindingMode: BindingMode.OneWay,
                     propertyChanged: OnRightIconActionChanged
             );

        public NavigationAction RightIconAction
        {
            get
            {
                return (NavigationAction)GetValue(RightIconActionProperty);
            }
            set
            {
                SetValue(RightIconActionProperty, value);
            }
        }

        /// <summary>
        /// Resolved from DependencyService when the instance is created; Back calls HideKeyboard on
        /// it before popping.
        /// </summary>
        private IKeyboardService keyboardService = DependencyService.Get<IKeyboardService>();

        public BCNavigationBar()
        {
            InitializeComponent();
            // Makes bindings inside GridNavigationBar that have no source of their own resolve
            // against this control's properties, such as Title and LeftIconImage, instead of the
            // binding context inherited from the hosting page.
            GridNavigationBar.BindingContext = this;
        }

        #region PrivateEvents

        private void OnLeftIconTap(object sender, EventArgs e)
        {
            // The bar itself, not the tapped view, is passed as sender.
            OnLeftIconClicked?.Invoke(this, e);
        }

        private void OnRightIconTap(object sender, EventArgs e)
        {
            OnRightIconClicked?.Invoke(this, e);
        }

        #endregion
        private static void OnLeftIconActionChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Turns the new action into an image and command pair; for Back that is
            // "ic_back_new_black.png" and a command that starts Back. Setting LeftIconImage then
            // makes HasLeftIcon true.
            var action = OnActionChanged((NavigationAction)newValue, bindable);
            // Any exception from these assignments, including ones from the property callbacks
            // they trigger, is caught and the method returns, leaving whichever value was already
            // assigned.
            try
            {
                ((BCNavigationBar)bindable).LeftIconImage = action.Key;
                ((BCNavigationBar)bindable).LeftIconCommand = action.Value;
            }
            catch (Exception)
            {
                return;
            }
        }

        private static void OnRightIconActionChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // Same as the left side: the image goes to RightIconImage, which updates HasRightIcon,
            // and the command goes to RightIconCommand.
            var action = OnActionChanged((NavigationAction)newValue, bindable);

            try
            {
                ((BCNavigationBar)bindable).RightIconImage = action.Key;
                ((BCNavigationBar)bindable).RightIconCommand = action.Value;

            }
            catch (Exception)
            {
                return;
            }
        }
        /// <summary>
        /// Builds a fresh Command on each change, capturing the bindable so the command acts on the
        /// bar whose action changed; None and any unlisted value return an empty path and a null
        /// command.
        /// </summary>
        private static System.Collections.Generic.KeyValuePair<string, System.Windows.Input.ICommand> OnActionChanged(NavigationAction action, BindableObject bindable)
        {
            var imagePath = string.Empty;
            System.Windows.Input.ICommand command = null;
            switch (action)
            {
                case NavigationAction.Close:
                    imagePath = "ic_close_black.png";
                    command = new Command(() => Close(bindable));
                    break;
                case NavigationAction.Back:
                    imagePath = "ic_back_new_black.png";
                    // Back is started without being awaited, so the command returns at once while
                    // the keyboard hide, delay and pop continue on their own.
                    command = new Command(() => { Back(bindable).ConfigureAwait(false); });
                    break;
                case NavigationAction.None:
                    break;
                default:
                    break;
            }
            return new System.Collections.Generic.KeyValuePair<string, System.Windows.Input.ICommand>(imagePath, command);
        }


        /// <summary>
        /// Reports whether BackwardNavigation will pick a command: true for a left action of Close
        /// or Back, or a right action of Close. A right action of Back alone gives false.
        /// </summary>
        public bool BackwardNavigationCanBeHandled()
        {
            if (LeftIconAction == NavigationAction.Close || LeftIconAction == NavigationAction.Back || RightIconAction == NavigationAction.Close)
                return true;
            return false;
        }

        /// <summary>
        /// The left side takes precedence: with left Back and right Close, only the left command
        /// runs. It returns true whenever BackwardNavigationCanBeHandled does, even if the chosen
        /// command is null and nothing executes.
        /// </summary>
        public bool BackwardNavigation()
        {
            if (BackwardNavigationCanBeHandled())
            {
                if (LeftIconAction == NavigationAction.Close || LeftIconAction == NavigationAction.Back)
                {
                    LeftIconCommand?.Execute(null);
                }
                else
                {
                    RightIconCommand?.Execute(null);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up an element named "NavigationBar" in the name scope of the given layout; a null
        /// layout returns null without a lookup.
        /// </summary>
        public static BCNavigationBar GetNavigationBar(View layout)
        {
            if (layout == null) return null;

            return layout.FindByName<BCNavigationBar>("NavigationBar");
        }

        private static void Close(BindableObject bindable)
        {
            // If NavigationPage holds at least one modal page, the top one is popped without
            // waiting for the pop to finish. A null bar, navigation or modal stack makes the
            // lifted comparison false, as does a count of zero, so those cases call
            // OpenInetHome(true) instead.
            if (((BCNavigationBar)bindable)?.NavigationPage?.ModalStack?.Count > 0)
            {
                ((BCNavigationBar)bindable)?.NavigationPage?.PopModalAsync();
            }
            else
            {
                Facades.Get<IPageService>().OpenInetHome(true);
            }
        }

        private static void Home(BindableObject bindable)
        {
            // Opens the home page the same way Close does when no modal page is open, whatever
            // bindable is passed.
            Facades.Get<IPageService>().OpenInetHome(true);
        }

        private static async Task Back(BindableObject bindable)
        {
            // If bindable is not a BCNavigationBar, the method does nothing.
            var bar = bindable as BCNavigationBar;
            if (bar != null)
            {
                bar.keyboardService.HideKeyboard();
                // The pop starts only after this 300 ms pause that follows hiding the keyboard.
                await Task.Delay(300);

                // With at least one page in NavigationStack, the top page is popped without
                // animation. A null result from PopAsync opens the BoostTheChange page through
                // IPageService. With no navigation or an empty stack, control goes to Close, which
                // pops a modal page or opens the home page.
                if (bar?.NavigationPage?.NavigationStack?.Count > 0)
                {
                    var poped = await bar.NavigationPage.PopAsync(false);
                    if (poped == null)
                        await Facades.Get<IPageService>().OpenBoostTheChangeAsync();
                }
                else
                    Close(bindable);
            }
        }

        private static void NatigateToPage(Page page, INavigation navigation)
        {
            // Pushes the page onto the given navigation without waiting for the push to finish.
            navigation.PushAsync(page);
        }

        /// <summary>
        /// Lets callers run the static Close for this bar, the same path the Close action's command
        /// takes.
        /// </summary>
        public void Close()
        {
            Close(this);
        }
    }
}
