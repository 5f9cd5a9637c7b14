/*
 * Renders a reusable navigation bar whose left slot and three right slots are driven by bindable
 * properties, and turns a chosen NavigationAction into an icon file name plus a command for a
 * slot. Each action callback calls OnActionChanged, which returns the icon and command pair that
 * the callback writes back into that slot's image and command properties. The commands then run
 * static helpers that pop, push or reset pages through the bar's NavigationPage, open action
 * sheets and popups, or go to the home page through IPageService. BackwardNavigation lets hosting
 * code route a hardware or system back press through whichever slot holds a closing action. Tap
 * handlers only raise the matching OnXxxClicked event.
 */
namespace Brarovo.Solrivik.InStories.ContentViews
{
    using Brarovo.Solrivik.InStories.Service;
    using Rg.Plugins.Popup.Extensions;
    using Xamarin.Forms;
    using Xamarin.Forms.Internals;
    using Xamarin.Forms.Xaml;

    using Brarovo.Solrivik.Comun;
    using Brarovo.Solrivik.Comun.Localization;
    using Brarovo.Solrivik.Comun.Services;
    using Brarovo.Solrivik.InStories.Pages;
    using Brarovo.Solrivik.InStories.Factory;
    using Brarovo.Solrivik.InStories.Model;
    using Brarovo.Solrivik.Comun.Controls;
    using Brarovo.Solrivik.Service;
    using Brarovo.Solrivik.Service.Model;
    using Brarovo.Solrivik.InStories.Service.Model;
    using Brarovo.Solrivik.InStories.Services;
    using Brarovo.Solrivik.Comun.Utils;
    using Brarovo.Solrivik.Comun.Services.Keyboard;

    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using System.Collections.Generic;
    using System.Linq;
    using Xamarin.Essentials;
    using Brarovo.Solrivik.Comun.Effects;

    [Comun.Preserve(AllMembers = true)]
    public partial class InStoriesNavigationBar : Grid
    {
        /// <summary>
        /// Resolved once per bar when it is constructed; Back uses it to dismiss the on-screen
        /// keyboard before popping a page.
        /// </summary>
        private IKeyboardService keyboardService = DependencyService.Get<IKeyboardService>();

        public InStoriesNavigationBar()
        {
            InitializeComponent();

            // Initialize binding
            this.GridNavigationBar.BindingContext = this;
        }

        #region Properties
        /// <summary>
        /// The navigation stack that Back, Close and the page-opening commands push to and pop
        /// from; Close and Back fall back to the home page when this is null or its stacks are
        /// empty.
        /// </summary>
        public INavigation NavigationPage
        {
            get => (INavigation)this.GetValue(NavigationPageProperty);
            set => this.SetValue(NavigationPageProperty, value);
        }

        public string LeftIconImage
        {
            get => (string)this.GetValue(LeftIconImageProperty);
            set => this.SetValue(LeftIconImageProperty, value);
        }

        public bool IsLeftTitleVisible
        {
            get => (bool)this.GetValue(IsLeftTitleVisibleProperty);
            set => this.SetValue(IsLeftTitleVisibleProperty, value);
        }

        public bool HasLeftIcon
        {
            get => (bool)this.GetValue(HasLeftIconProperty);
            set => this.SetValue(HasLeftIconProperty, value);
        }

        public string RightIconImage
        {
            get => (string)this.GetValue(RightIconImageProperty);
            set => this.SetValue(RightIconImageProperty, value);
        }

        public bool HasRightIcon
        {
            get => (bool)this.GetValue(HasRightIconProperty);
            set => this.SetValue(HasRightIconProperty, value);
        }

        public bool HasRightButtonPublish
        {
            get => (bool)this.GetValue(HasRightButtonPublishProperty);
            set => this.SetValue(HasRightButtonPublishProperty, value);
        }

        public bool HasRightButtonApply
        {
            get => (bool)this.GetValue(HasRightButtonApplyProperty);
            set => this.SetValue(HasRightButtonApplyProperty, value);
        }

        public string RightSecondaryIconImage
        {
            get => (string)this.GetValue(RightSecondaryIconImageProperty);
            set => this.SetValue(RightSecondaryIconImageProperty, value);
        }

        public string RightTertiaryIconImage
        {
            get => (string)this.GetValue(RightTertiaryIconImageProperty);
            set => this.SetValue(RightTertiaryIconImageProperty, value);
        }

        public bool HasRightSecondaryIcon
        {
            get => (bool)this.GetValue(HasRightSecondaryIconProperty);
            set => this.SetValue(HasRightSecondaryIconProperty, value);
        }

        public bool HasRightTertiaryIcon
        {
            get => (bool)this.GetValue(HasRightTertiaryIconProperty);
            set => this.SetValue(HasRightTertiaryIconProperty, value);
        }

        /// <summary>
        /// Title
        /// </summary>
        public string Title
        {
            // An unset or null stored title is reported as an empty string, so bindings never
            // receive null from this getter.
            get
            {
                if (this.GetValue(InStoriesNavigationBar.TitleProperty) == null)
                {
                    return string.Empty;
                }

                return (string)this.GetValue(InStoriesNavigationBar.TitleProperty);
            }

            set => SetValue(InStoriesNavigationBar.TitleProperty, value);
        }

        public bool HasLine
        {
            get => (bool)this.GetValue(HasLineProperty);
            set => this.SetValue(HasLineProperty, value);
        }

        public Color NavigationBarColor
        {
            get => (Color)this.GetValue(NavigationBarColorProperty);
            set => this.SetValue(NavigationBarColorProperty, value);
        }

        public bool ImpersonationIconIsVisible
        {
            get => (bool)this.GetValue(ImpersonationIconIsVisibleProperty);
            set => this.SetValue(ImpersonationIconIsVisibleProperty, value);
        }

        /// <summary>
        /// Controls the left safe-area padding effect on the inner grid. Only this setter changes
        /// the effect list, so SetValue calls made elsewhere update the stored value without adding
        /// or removing the effect.
        /// </summary>
        public bool WindowLimitsDroid
        {
            get => (bool)this.GetValue(WindowLimitsDroidProperty);           
            set
            {
                // True on Android removes any left SafeAreaPaddingEffect. False, or any value on
                // another platform, adds one if none is present. The lookup before adding keeps
                // repeated sets from stacking duplicate effects.
                if (value == true && Device.RuntimePlatform == Device.Android)
                {
                    var effectInset = this.GridNavigationBar.Effects.FirstOrDefault(e => e is SafeAreaPaddingEffect effect && effect.SafeAreaOptions == SafeAreaOptions.Left);
                    if (effectInset != null)
                    {
                        this.GridNavigationBar.Effects.Remove(effectInset);
                    }
                }
                else if (this.GridNavigationBar.Effects.FirstOrDefault(e => e is SafeAreaPaddingEffect effect && effect.SafeAreaOptions == SafeAreaOptions.Left) == null)
                {
                    this.GridNavigationBar.Effects.Add(new SafeAreaPaddingEffect() { SafeAreaOptions = SafeAreaOptions.Left });
                }
                this.SetValue(WindowLimitsDroidProperty, value);
            }
        }

        public ICommand LeftIconCommand
        {
            get => (ICommand)this.GetValue(LeftIconCommandProperty);
            set => this.SetValue(LeftIconCommandProperty, value);
        }

        public ICommand RightIconCommand
        {
            get => (ICommand)GetValue(RightIconCommandProperty);
            set => this.SetValue(RightIconCommandProperty, value);
        }

        public ICommand RightSecondaryIconCommand
        {
            get => (ICommand)this.GetValue(RightSecondaryIconCommandProperty);
            set => this.SetValue(RightSecondaryIconCommandProperty, value);
        }

        public ICommand RightTertiaryIconCommand
        {
            get => (ICommand)this.GetValue(RightTertiaryIconCommandProperty);
            set => this.SetValue(RightTertiaryIconCommandProperty, value);
        }

        /// <summary>
        /// Setting an action fills LeftIconImage and LeftIconCommand from OnActionChanged, so the
        /// icon and command properties normally follow the action rather than being set directly.
        /// </summary>
        public NavigationAction LeftIconAction
        {
            get => (NavigationAction)this.GetValue(LeftIconActionProperty);
            set => this.SetValue(LeftIconActionProperty, value);
        }

        public NavigationAction RightIconAction
        {
            get => (NavigationAction)this.GetValue(RightIconActionProperty);
            set => this.SetValue(RightIconActionProperty, value);
        }

        public NavigationAction RightSecondaryIconAction
        {
            get => (NavigationAction)this.GetValue(RightSecondaryIconActionProperty);
            set => this.SetValue(RightSecondaryIconActionProperty, value);
        }

        public NavigationAction RightTertiaryIconAction
        {
            get => (NavigationAction)this.GetValue(RightTertiaryIconActionProperty);
            set => this.SetValue(RightTertiaryIconActionProperty, value);
        }

        public bool ShowNotificationsBadge
        {
            get => (bool)this.GetValue(ShowNotificationsBadgeProperty);
            set => this.SetValue(ShowNotificationsBadgeProperty, value);
        }

        /// <summary>
        /// Raised by the tap handlers below with the bar as sender. They are independent of the
        /// slot commands, which the handlers do not call.
        /// </summary>
        public event EventHandler OnLeftIconClicked;
        public event EventHandler OnRightIconClicked;
        public event EventHandler OnRightSecondaryIconClicked;
        public event EventHandler OnRightTertiaryIconClicked;
        #endregion

        /// <summary>
        /// Forwards a tap to OnLeftIconClicked subscribers; with none attached the null-conditional
        /// call does nothing.
        /// </summary>
        private void OnLeftIconTap(object sender, EventArgs e)
        {
            this.OnLeftIconClicked?.Invoke(this, e);
        }

        private void OnRightIconTap(object sender, EventArgs e)
        {
            this.OnRightIconClicked?.Invoke(this, e);
        }

        private void OnRightSecondaryIconTap(object sender, EventArgs e)
        {
            this.OnRightSecondaryIconClicked?.Invoke(this, e);
        }

        private void OnRightTertiaryIconTap(object sender, EventArgs e)
        {
            this.OnRightTertiaryIconClicked?.Invoke(this, e);
        }

        /// <summary>
        /// Maps the new action to an icon and command and stores both on the left slot. The cast of
        /// newValue runs before the try block, and any exception from the two assignments is
        /// swallowed.
        /// </summary>
        private static void OnLeftIconActionChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var actionValue = OnActionChanged((NavigationAction)newValue, bindable);

            try
            {
                ((InStoriesNavigationBar)bindable).LeftIconImage = actionValue.Key;
                ((InStoriesNavigationBar)bindable).LeftIconCommand = actionValue.Value;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same mapping as the left slot, written into RightIconImage and RightIconCommand.
        /// </summary>
        private static void OnRightIconActionChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var actionValue = OnActionChanged((NavigationAction)newValue, bindable);

            try
            {
                ((InStoriesNavigationBar)bindable).RightIconImage = actionValue.Key;
                ((InStoriesNavigationBar)bindable).RightIconCommand = actionValue.Value;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same mapping as the left slot, written into the secondary right icon and command.
        /// </summary>
        private static void OnRightSecondaryIconActionChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var actionValue = OnActionChanged((NavigationAction)newValue, bindable);

            try
            {
                ((InStoriesNavigationBar)bindable).RightSecondaryIconImage = actionValue.Key;
                ((InStoriesNavigationBar)bindable).RightSecondaryIconCommand = actionValue.Value;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same mapping as the left slot, written into the tertiary right icon and command.
        /// </summary>
        private static void OnRightTertiaryIconActionChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var actionValue = OnActionChanged((NavigationAction)newValue, bindable);

            try
            {
                ((InStoriesNavigationBar)bindable).RightTertiaryIconImage = actionValue.Key;
                ((InStoriesNavigationBar)bindable).RightTertiaryIconCommand = actionValue.Value;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Returns the icon file name as Key and the command as Value. Actions with no case, plus
        /// None and Loading, give an empty icon and a null command. PublishPhoto and ApplyFilter
        /// get a command but keep the empty icon.
        /// </summary>
        private static KeyValuePair<string, ICommand> OnActionChanged(NavigationAction action, BindableObject bindable)
        {
            string icon = string.Empty;
            ICommand command = null;

            switch (action)
            {
                case NavigationAction.Close:
                    icon = "ic_close_black.png";
                    // Close narrows LeftIcon to 15 wide whichever slot the action is being mapped
                    // for.
                    if (bindable is InStoriesNavigationBar navBar)
                    {
                        navBar.LeftIcon.WidthRequest = 15;
                    }
                    command = new Command(() => Close(bindable));
                    break;
                case NavigationAction.Back:
                    icon = "ic_back_new_black.png";
                    // The returned task is not awaited, so Back finishes after the command's
                    // Execute has already returned.
                    command = new Command(() => Back(bindable).ConfigureAwait(false));
                    break;
                case NavigationAction.AddPublish:
                    icon = "ic_more_black.png";
                    command = new Command(() => GoToPublish(bindable).ConfigureAwait(false));
                    break;
                case NavigationAction.Next:
                    icon = "ic_next_black.png";
                    command = new Command(() => Next(bindable));
                    break;
                case NavigationAction.PublishPhoto:
                    command = new Command(() => PublishPhoto(bindable));
                    break;
                case NavigationAction.ApplyFilter:
                    command = new Command(() => ApplyFilter(bindable));
                    break;
                case NavigationAction.Loading:
                    icon = string.Empty;
                    command = null;
                    break;
                case NavigationAction.EditFeed:
                    icon = "ic_checkbox_checked.png";
                    command = new Command(() => EditFeed(bindable));
                    break;
                case NavigationAction.Home:
                    icon = "ic_close_black.png";
                    command = new Command(() => Home(bindable));
                    break;
                case NavigationAction.Settings:
                    icon = "ic_gear.png";
                    command = new Command(() => OpenPopupSettingsAsync(bindable).ConfigureAwait(false));
                    break;
                case NavigationAction.Profile:
                    icon = "ic_profile_full";
                    // The impersonation flag is read only when the action is mapped; changing
                    // ImpersonationIconIsVisible later does not swap this icon by itself.
                    if (bindable is InStoriesNavigationBar navigationBar && navigationBar.ImpersonationIconIsVisible)
                    {
                        icon = "ic_impersonation";
                    }
                    command = new Command(async () => await OpenMyProfile(bindable));
                    break;
                case NavigationAction.PendingFriendRequests:
                    icon = "ic_like_border";
                    command = new Command(() => OpenPendingFriendsNotifications(bindable));
                    break;
                case NavigationAction.None:
                    break;
            }

            return new KeyValuePair<string, ICommand>(icon, command);
        }

        /// <summary>
        /// True when the left slot holds Close, Home or Back, or the right slot holds Close;
        /// hosting code can check this before calling BackwardNavigation.
        /// </summary>
        public bool BackwardNavigationCanBeHandled()
        {
            return
                LeftIconAction == NavigationAction.Close ||
                LeftIconAction == NavigationAction.Home ||
                LeftIconAction == NavigationAction.Back ||
                RightIconAction == NavigationAction.Close;
        }

        public bool BackwardNavigation()
        {
            if (BackwardNavigationCanBeHandled())
            {
                // The left slot takes priority. With left Back and right Close, only the left Back
                // command runs; with left None and right Close, the right Close command runs.
                if (LeftIconAction == NavigationAction.Close || LeftIconAction == NavigationAction.Home || LeftIconAction == NavigationAction.Back)
                {
                    LeftIconCommand?.Execute(null);
                }
                else
                {
                    RightIconCommand?.Execute(null);
                }

                // Returns true whenever a qualifying action is set, even if the matching command
                // is null and nothing executes.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Looks up an element registered under the name "NavigationBar" in the layout's name
        /// scope; a null layout returns null without a lookup.
        /// </summary>
        public static InStoriesNavigationBar GetNavigationBar(Element layout)
        {
            if (layout == null)
            {
                return null;
            }

            return layout.FindByName<InStoriesNavigationBar>("NavigationBar");
        }

        private static void RemoveImpersonate()
        {
            impersonationService.RemoveIdentityImpersonation(false).ConfigureAwait(false);
        }

        /// <summary>
        /// Ends impersonation first when its icon is shown. A non-empty modal stack is popped
        /// without awaiting the pop; with no modal pages, or no NavigationPage, the home page is
        /// opened instead.
        /// </summary>
        private static void Close(BindableObject bindable)
        {
            if (bindable is InStoriesNavigationBar navigationBar && navigationBar.ImpersonationIconIsVisible)
            {
                RemoveImpersonate();
            }

            // A null bar, NavigationPage or ModalStack makes this comparison false, so those cases
            // fall through to the home page.
            if (((InStoriesNavigationBar)bindable)?.NavigationPage?.ModalStack?.Count > 0)
            {
                ((InStoriesNavigationBar)bindable).NavigationPage.PopModalAsync();
                return;
            }

            Facades.Get<IPageService>().OpenInetHome(true, null);
        }

        /// <summary>
        /// Always ends on the home page, after ending impersonation when its icon is shown,
        /// regardless of what the navigation stacks hold.
        /// </summary>
        private static void Home(BindableObject bindable)
        {
            if (bindable is InStoriesNavigationBar navigationBar && navigationBar.ImpersonationIconIsVisible)
            {
                RemoveImpersonate();
            }
            Facades.Get<IPageService>().OpenInetHome(true, null);
        }

        /// <summary>
        /// Anything other than an InStoriesNavigationBar does nothing. After hiding the keyboard
        /// the method waits 300 ms before touching the navigation stack.
        /// </summary>
        private static async Task Back(BindableObject bindable)
        {
            if (bindable is InStoriesNavigationBar navigationBar)
            {
                navigationBar.keyboardService.HideKeyboard();

                await Task.Delay(300);

                // With one or more pages on the stack, the top page is popped without animation,
                // and a null result from the pop sends the user home. With an empty or missing
                // stack, Close decides between a modal pop and the home page.
                if (navigationBar?.NavigationPage?.NavigationStack?.Count > 0)
                {
                    var page = await navigationBar.NavigationPage.PopAsync(false);
                    if (page == null)
                    {
                        Facades.Get<IPageService>().OpenInetHome(true, null);
                    }

                    return;
                }

                Close(bindable);
            }
        }

        /// <summary>
        /// Builds the profile page with a null argument and pushes it on the bar's NavigationPage;
        /// non-bar arguments are ignored.
        /// </summary>
        public static async Task OpenMyProfile(BindableObject bindable)
        {
            if(bindable is InStoriesNavigationBar navigationBar)
            {
                NatigateToPage(await InStoriesPageFactory.CreateProfilePage(null), navigationBar.NavigationPage);
            }
        }

        /// <summary>
        /// The command built by OnActionChanged calls this without showBadge, so that path always
        /// creates the notification page with false.
        /// </summary>
        public static void OpenPendingFriendsNotifications(BindableObject bindable, bool showBadge = false)
        {
            if (bindable is InStoriesNavigationBar navigationBar)
            {
                NatigateToPage(InStoriesPageFactory.CreateNotificationPage(showBadge), navigationBar.NavigationPage);
            }
        }
        
        /// <summary>
        /// Does nothing unless the own user has IsSiteActivated. Otherwise it shows an action sheet
        /// with take-photo and choose-photo choices. Any exception, including one from reading
        /// OwnUser, is logged and not rethrown.
        /// </summary>
        public static async Task GoToPublish(BindableObject bindable)
        {
            try
            {
                var user = Facades.Get<IInStoriesUserService>().OwnUser;

                if (user.IsSiteActivated)
                {
                    string title, cancel;
                    // Both platforms use the same title; Android passes a null cancel text, while
                    // other platforms pass the localized cancel label.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        title = TextResources.is_publish_options_title;
                        cancel = null;
                    }
                    else
                    {
                        title = TextResources.is_publish_options_title;
                        cancel = TextResources.cancel;
                    }

                    string action = await AlertUtils.DisplayActionSheet(
                        title,
                        cancel,
                        null,
                        new string[] { TextResources.is_publish_options_take_photo, TextResources.is_publish_options_choose_photo });

                    // The choice is matched by comparing the returned text with the localized
                    // strings, so a dismissed sheet matches neither branch and nothing happens.
                    // The navigation itself is queued on the main thread.
                    if (action == TextResources.is_publish_options_take_photo)
                    {
                        Device.BeginInvokeOnMainThread(async () => await NavigateToPublishTakePhotoPageAsync(bindable));
                    }

                    if (action == TextResources.is_publish_options_choose_photo)
                    {
                        Device.BeginInvokeOnMainThread(async () => await NavigateToPublishChoosePhotoPageAsync(bindable));
                    }
                }
            }
            catch (Exception e)
            {
                logger.WriteLine(e);
            }
        }

        /// <summary>
        /// Runs the left command when the left slot holds PublishPhoto, and otherwise runs the
        /// right command. ApplyFilter, EditFeed and Next below follow the same pattern with their
        /// own action.
        /// </summary>
        private static void PublishPhoto(BindableObject bindable)
        {
            if (bindable is InStoriesNavigationBar navigationBar)
            {
                if (navigationBar.LeftIconAction == NavigationAction.PublishPhoto)
                {
                    navigationBar.LeftIconCommand?.Execute(null);
                    return;
                }

                navigationBar.RightIconCommand?.Execute(null);
            }
        }

        private static void ApplyFilter(BindableObject bindable)
        {
            if (bindable is InStoriesNavigationBar navigationBar)
            {
                if (navigationBar.LeftIconAction == NavigationAction.ApplyFilter)
                {
                    navigationBar.LeftIconCommand?.Execute(null);
                    return;
                }

                navigationBar.RightIconCommand?.Execute(null);
            }
        }

        private static void EditFeed(BindableObject bindable)
        {
            if (bindable is InStoriesNavigationBar navigationBar)
            {
                if (navigationBar.LeftIconAction == NavigationAction.EditFeed)
                {
                    navigationBar.LeftIconCommand?.Execute(null);
                    return;
                }

                navigationBar.RightIconCommand?.Execute(null);
            }
        }

        private static void Next(BindableObject bindable)
        {
            if (bindable is InStoriesNavigationBar navigationBar)
            {
                if (navigationBar.LeftIconAction == NavigationAction.Next)
                {
                    navigationBar.LeftIconCommand?.Execute(null);
                    return;
                }

                navigationBar.RightIconCommand?.Execute(null);
            }
        }

        /// <summary>
        /// Builds the settings menu, shows it as a popup and waits on a TaskCompletionSource that
        /// the popup receives, then acts on the chosen entry. Nothing happens for arguments that
        /// are not a navigation bar.
        /// </summary>
        private static async Task OpenPopupSettingsAsync(BindableObject bindable)
        {
            if (bindable is InStoriesNavigationBar navigationBar)
            {
                var user = Facades.Get<IInStoriesUserService>().OwnUser;
                var gecoUserItem = new GecoUserItem(user);

                var elements = await DependencyService.Get<IInetGecoSettingsMenuService>().GetInStoriesSettingsMenu(false);

                // Each menu element from the settings service becomes one entry that copies its
                // name as the title and its route.
                IList<SettingMenuElement> settingList = new List<SettingMenuElement>();
                foreach (var element in elements)
                {
                    var item = new SettingMenuElement();
                    item.Title = element.Name;
                    item.Route = element.Route;

                    settingList.Add(item);
                }

                // When not impersonating, a final entry with the "/instories/activateUser" route
                // is appended. Its label reads deactivate when the site is activated and activate
                // when it is not.
                if (!gecoUserItem.IsImpersonating)
                {
                    settingList.Add(new SettingMenuElement()
                    {
                        Title = user.IsSiteActivated ? TextResources.is_deactivate_profile : TextResources.is_activate_profile,
                        Route = "/instories/activateUser"
                    });
                }

                // An empty list returns before any popup is shown, so result is never created and
                // nothing waits on it.
                if (settingList.IsNullOrEmpty())
                {
                    return;
                }

                var result = new TaskCompletionSource<SettingMenuElement>();
                ISSettingsPopupPage popupPage = new ISSettingsPopupPage(settingList, result);

                // The popup is pushed through the element's own Navigation, while the pages opened
                // afterwards go through NavigationPage.
                await navigationBar.Navigation.PushPopupAsync(popupPage, false);

                // Suspends here until the popup completes the task source; the null-conditional
                // checks below allow a null result.
                var option = await result.Task;

                if (option?.Route == "/instories/activateUser")
                {
                    try
                    {
                        // The root page stays disabled for the whole toggle and is re-enabled
                        // after the 500 ms pause or in the catch block, so a failure does not
                        // leave it disabled.
                        ISRootPage.EnablePage(false);
                        var gecoUser = await activateUserService.ActivateUser();
                        await Facades.Get<IInStoriesUserService>().ReloadGecoUserAsync();

                        // Running jobs are cancelled before the stack is rebuilt for the user's
                        // new state.
                        JobsOrchestrator.Instance.CancelAndRemoveJobs();

                        // The profile page is the target by default and is replaced by the feed
                        // page when the reloaded user is activated. Deactivating lands on profile,
                        // activating lands on feed.
                        var page = await InStoriesPageFactory.CreateProfilePage(null);

                        if (gecoUser.IsSiteActivated)
                        {
                            page = InStoriesPageFactory.CreateFeedPage();
                        }

                        await InStoriesNavigationService.ResetCurrentNavigationStackAndNavigateToAsync(page);
                        await Task.Delay(500);
                        ISRootPage.EnablePage(true);
                    }
                    catch (Exception)
                    {
                        ISRootPage.EnablePage(true);
                    }
                }
                else
                {
                    // Any other route is turned into a page by the factory and pushed; a null
                    // option passes a null route to the factory.
                    NatigateToPage(await InStoriesPageFactory.CreateFromRoute(option?.Route, "", null), navigationBar.NavigationPage);
                }
            }
        }

        /// <summary>
        /// Starts the push without awaiting it, so callers continue before the page appears and
        /// push failures are not observed here.
        /// </summary>
        private static void NatigateToPage(Page page, INavigation navigation)
        {
            navigation.PushAsync(page);
        }
    }
}
