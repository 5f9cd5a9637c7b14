/*
 * Declares the bindable state of a Grid-based navigation bar with a left slot and three right
 * slots, each fed by an image file name, an ICommand and a NavigationAction. Setting an icon image
 * string re-derives the matching Has...Icon flag from whether the image is non-blank (a value of
 * only spaces gives false). That overwrites any value set on the flag earlier, such as one written
 * by NavigationBarConfiguration.Configure. Action changes go to the class's On...ActionChanged
 * handlers. The logger and both services are static, resolved once through DependencyService and
 * shared by all instances; the Title default is likewise read from TextResources once, when the
 * property is registered.
 */
using System.Windows.Input;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace Brarovo.Solrivik.InStories.ContentViews
{
    /// <summary>
    /// InStories navigation bar class.
    /// </summary>
    public partial class InStoriesNavigationBar : Grid
    {
        #region declarations

        /// <summary>
        /// Logger
        /// </summary>
        private static readonly Logger logger = LoggerFactory.GetLogger("InStoriesNavigationBar");

        /// <summary>
        /// The activate user service.
        /// </summary>
        private static Service.IActivateUserService activateUserService =
            DependencyService.Get<Service.IActivateUserService>();

        /// <summary>
        /// The impersonation service.
        /// </summary>
        private static Services.IImpersonationService impersonationService =
            DependencyService.Get<Services.IImpersonationService>();

        /// <summary>
        /// The navigation page property.
        /// </summary>
        public static readonly BindableProperty NavigationPageProperty =
            BindableProperty.Create(
            nameof(NavigationPage),
            typeof(INavigation),
            typeof(InStoriesNavigationBar),
            default(INavigation),
            BindingMode.TwoWay);

        /// <summary>
        /// The left icon image file.
        /// </summary>
        public static readonly BindableProperty LeftIconImageProperty =
            BindableProperty.Create(
            nameof(LeftIconImage),
            typeof(string),
            typeof(InStoriesNavigationBar),
            string.Empty,
            BindingMode.TwoWay,
            propertyChanged: (bindableObject, oldValue, newValue) =>
            {
                ((InStoriesNavigationBar)bindableObject).HasLeftIcon = !string.IsNullOrWhiteSpace(((InStoriesNavigationBar)bindableObject).LeftIconImage);
            });

        /// <summary>
        /// The is left title view bindable property.
        /// </summary>
        public static readonly BindableProperty IsLeftTitleVisibleProperty =
            BindableProperty.Create(
            nameof(IsLeftTitleVisible),
            typeof(bool),
            typeof(InStoriesNavigationBar),
            false,
            BindingMode.TwoWay);

        /// <summary>
        /// The has left icon bindable property.
        /// </summary>
        public static readonly BindableProperty HasLeftIconProperty =
            BindableProperty.Create(
            nameof(HasLeftIcon),
            typeof(bool),
            typeof(InStoriesNavigationBar),
            false,
            BindingMode.TwoWay);

        /// <summary>
        /// The right icon image file.
        /// </summary>
        public static readonly BindableProperty RightIconImageProperty =
            BindableProperty.Create(
            nameof(RightIconImage),
            typeof(string),
            typeof(InStoriesNavigationBar),
            string.Empty,
            BindingMode.TwoWay,
            propertyChanged: (bindableObject, oldValue, newValue) =>
            {
                ((InStoriesNavigationBar)bindableObject).HasRightIcon = !string.IsNullOrWhiteSpace(((InStoriesNavigationBar)bindableObject).RightIconImage);
            });

        /// <summary>
        /// The has right icon bindable property.
        /// </summary>
        public static readonly BindableProperty HasRightIconProperty =
            BindableProperty.Create(
            nameof(HasRightIcon),
            typeof(bool),
            typeof(InStoriesNavigationBar),
            false);

        /// <summary>
        /// The has right button.
        /// </summary>
        public static readonly BindableProperty HasRightButtonPublishProperty =
            BindableProperty.Create(
            nameof(HasRightButtonPublish),
            typeof(bool),
            typeof(InStoriesNavigationBar),
            false);

        /// <summary>
        /// The has right button Apply.
        /// </summary>
        public static readonly BindableProperty HasRightButtonApplyProperty =
            BindableProperty.Create(
            nameof(HasRightButtonApply),
            typeof(bool),
            typeof(InStoriesNavigationBar),
            false);
        
        /// <summary>
        /// The right secondary icon image file.
        /// </summary>
        public static readonly BindableProperty RightSecondaryIconImageProperty =
            BindableProperty.Create(
            nameof(RightSecondaryIconImage),
            typeof(string),
            typeof(InStoriesNavigationBar),
            string.Empty,
            BindingMode.TwoWay,
            propertyChanged: (bindableObject, oldValue, newValue) =>
            {
                ((InStoriesNavigationBar)bindableObject).HasRightSecondaryIcon = !string.IsNullOrWhiteSpace(((InStoriesNavigationBar)bindableObject).RightSecondaryIconImage);
            });

        /// <summary>
        /// The right Tertiary icon image file.
        /// </summary>
        public static readonly BindableProperty RightTertiaryIconImageProperty =
            BindableProperty.Create(
            nameof(RightTertiaryIconImage),
            typeof(string),
            typeof(InStoriesNavigationBar),
            string.Empty,
            BindingMode.TwoWay,
            propertyChanged: (bindableObject, oldValue, newValue) =>
            {
                ((InStoriesNavigationBar)bindableObject).HasRightTertiaryIcon = !string.IsNullOrWhiteSpace(((InStoriesNavigationBar)bindableObject).RightTertiaryIconImage);
            });

        /// <summary>
        /// The has right secondary icon bindable property.
        /// </summary>
        public static readonly BindableProperty HasRightSecondaryIconProperty =
            BindableProperty.Create(
            nameof(HasRightSecondaryIcon),
            typeof(bool),
            typeof(InStoriesNavigationBar),
            false,
            BindingMode.TwoWay);

        /// <summary>
        /// The has right tertiary icon bindable property.
        /// </summary>
        public static readonly BindableProperty HasRightTertiaryIconProperty =
            BindableProperty.Create(
            nameof(HasRightTertiaryIcon),
            typeof(bool),
            typeof(InStoriesNavigationBar),
            false,
            BindingMode.TwoWay);

        /// <summary>
        /// The title label bindable property.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(
            nameof(Title),
            typeof(string),
            typeof(InStoriesNavigationBar),
            TextResources.is_title,
            BindingMode.TwoWay);

        /// <summary>
        /// The has line bindable property.
        /// </summary>
        public static readonly BindableProperty HasLineProperty =
            BindableProperty.Create(
            nameof(HasLine),
            typeof(bool),
            typeof(InStoriesNavigationBar),
            true,
            BindingMode.TwoWay);

        /// <summary>
        /// The navigation bar color bindable property.
        /// </summary>
        public static readonly BindableProperty NavigationBarColorProperty =
            BindableProperty.Create(
            nameof(NavigationBarColor),
            typeof(Color),
            typeof(InStoriesNavigationBar),
            Color.White,
            BindingMode.TwoWay);

        /// <summary>
        /// The impersonation icon is visible bindable property.
        /// </summary>
        public static readonly BindableProperty ImpersonationIconIsVisibleProperty =
            BindableProperty.Create(
                nameof(ImpersonationIconIsVisible),
                typeof(bool),
                typeof(InStoriesNavigationBar),
                false,
                BindingMode.TwoWay);

        /// <summary>
        /// The window limits droid property.
        /// </summary>
        public static readonly BindableProperty WindowLimitsDroidProperty =
            BindableProperty.Create(
            nameof(WindowLimitsDroid),
            typeof(bool),
            typeof(InStoriesNavigationBar),
            false,
            BindingMode.TwoWay,
            propertyChanged: (bindableObject, oldValue, newValue) =>
            {
                ((InStoriesNavigationBar)bindableObject).WindowLimitsDroid = (bool)newValue;
            });

        /// <summary>
        /// The left icon command.
        /// </summary>
        public static readonly BindableProperty LeftIconCommandProperty =
            BindableProperty.Create(
            nameof(LeftIconCommand),
            typeof(ICommand),
            typeof(InStoriesNavigationBar),
            null);

        /// <summary>
        /// The right icon command.
        /// </summary>
        public static readonly BindableProperty RightIconCommandProperty =
            BindableProperty.Create(
            nameof(RightIconCommand),
            typeof(ICommand),
            typeof(InStoriesNavigationBar),
            null,
            BindingMode.TwoWay);

        /// <summary>
        /// The secondary right icon command.
        /// </summary>
        public static readonly BindableProperty RightSecondaryIconCommandProperty =
            BindableProperty.Create(
            nameof(RightSecondaryIconCommand),
            typeof(ICommand),
            typeof(InStoriesNavigationBar),
            null,
            BindingMode.TwoWay);

        /// <summary>
        /// The tertiary right icon command.
        /// </summary>
        public static readonly BindableProperty RightTertiaryIconCommandProperty =
            BindableProperty.Create(
            nameof(RightTertiaryIconCommand),
            typeof(ICommand),
            typeof(InStoriesNavigationBar),
            null,
            BindingMode.TwoWay);

        /// <summary>
        /// The left icon action.
        /// </summary>
        public static readonly BindableProperty LeftIconActionProperty =
             BindableProperty.Create(
                 nameof(LeftIconAction),
                 typeof(NavigationAction),
                 typeof(InStoriesNavigationBar),
                 NavigationAction.None,
                 BindingMode.TwoWay, null, OnLeftIconActionChanged);

        /// <summary>
        /// The right icon action.
        /// </summary>
        public static readonly BindableProperty RightIconActionProperty =
             BindableProperty.Create(
                 nameof(RightIconAction),
                 typeof(NavigationAction),
                 typeof(InStoriesNavigationBar),
                 NavigationAction.None,
                 BindingMode.TwoWay, null, OnRightIconActionChanged);

        /// <summary>
        /// The right secondary icon action.
        /// </summary>
        public static readonly BindableProperty RightSecondaryIconActionProperty =
             BindableProperty.Create(
                 nameof(RightSecondaryIconAction),
                 typeof(NavigationAction),
                 typeof(InStoriesNavigationBar),
                 NavigationAction.None,
                 BindingMode.TwoWay, null, OnRightSecondaryIconActionChanged);

        /// <summary>
        /// The right tertiary icon action.
        /// </summary>
        public static readonly BindableProperty RightTertiaryIconActionProperty =
             BindableProperty.Create(
                 nameof(RightTertiaryIconAction),
                 typeof(NavigationAction),
                 typeof(InStoriesNavigationBar),
                 NavigationAction.None,
                 BindingMode.TwoWay, null, OnRightTertiaryIconActionChanged);

        /// <summary>
        /// Flag for a notifications badge, false by default and two-way. Unlike the icon image
        /// properties it has no change callback, so nothing here reacts when it changes, and any
        /// visible effect must come from bindings to ShowNotificationsBadge.
        /// NavigationBarConfiguration has no member for it, so Configure leaves it as it was.
        /// </summary>
        public static readonly BindableProperty ShowNotificationsBadgeProperty =
             BindableProperty.Create(
                 nameof(ShowNotificationsBadge),
                 typeof(bool),
                 typeof(InStoriesNavigationBar), false,
                 BindingMode.TwoWay);

        /// <summary>
        /// The navigation actions.
        /// </summary>
        public enum NavigationAction
        {
            /// <summary>
            /// Default of all four action properties and of the right, right secondary and right
            /// tertiary constructor arguments of NavigationBarConfiguration; the left action has no
            /// default there and must always be passed.
            /// </summary>
            None,
            /// <summary>
            /// Members carry implicit values counted from None as 0 in declaration order, so Close
            /// is 1 and Back is 2. Inserting or reordering a member shifts the numbers of every
            /// member after it, which changes the meaning of any action stored or compared as an
            /// integer.
            /// </summary>
            Close,
            Back,
            Profile,
            AddPublish,
            Next,
            PublishPhoto,
            ApplyFilter,
            Loading,
            EditFeed,
            Home,
            Settings,
            /// <summary>
            /// Last member, value 12 under the implicit numbering; adding new actions after it
            /// keeps every existing value unchanged.
            /// </summary>
            PendingFriendRequests
        }

        #endregion

    }
}
