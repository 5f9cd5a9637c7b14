/*
 * A bottom tab menu that tracks one selected option and highlights it by raising the opacity of
 * that option's BoxView border and switching icon sources. Taps go through OnTappedMenuOption. It
 * either marks the tapped option as selected through ActionOnTap or, after pushing a page or
 * opening publishing, returns the selection to Home through ActionOnTapHomeOrIsNewPage. Other code
 * is told about a return to Home through ScrollToEvent and about opening or closing search through
 * OpenSeachBarEvent. The profile icon follows the impersonation flag and the app theme, refreshed
 * from the property callback and the view model's theme event.
 */
using Brarovo.Solrivik.Comun.Controls;
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.InStories.Factory;
using Brarovo.Solrivik.InStories.ViewModels;

namespace Brarovo.Solrivik.InStories.ContentViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InStoriesMenu : ContentView
    {
        /// <summary>
        /// Border opacity given to an option when it is deselected; the selected option gets 1.
        /// </summary>
        public const double OPTION_BORDER_OPACITY_DEFEULT = 0.1;
        /// <summary>
        /// Must be a StackLayout with a BoxView child, because SetOpacityBorderOptionSelected sets
        /// Opacity on the first BoxView child without a null check.
        /// </summary>
        private StackLayout selectedOption;

        public static readonly BindableProperty NavigationBarProperty =
            BindableProperty.Create(nameof(NavigationBar), typeof(InStoriesNavigationBar), typeof(InStoriesMenu), null, BindingMode.TwoWay);
        public static readonly BindableProperty ShowNotificationsBadgeProperty =
            BindableProperty.Create(nameof(ShowNotificationsBadge), typeof(bool), typeof(InStoriesMenu), false, BindingMode.TwoWay);
        public static readonly BindableProperty ImpersonationIconIsVisibleProperty =
            BindableProperty.Create(nameof(ImpersonationIconIsVisible), typeof(bool), typeof(InStoriesMenu), false, BindingMode.TwoWay, null, (bindable, oldValue, newValue) =>
            {
                InStoriesMenu control = bindable as InStoriesMenu;
                if (control != null)
                {
                    // The callback runs after the new value is stored, so changePhoto sees false
                    // here and picks the themed profile image.
                    if ((bool)newValue)
                    {
                        control.ProfileOptionCachedImageWhite.Source = "ic_impersonation_white";
                        control.ProfileOptionCachedImage.Source = "ic_impersonation";
                    }
                    else
                    {
                        control.changePhoto();
                    }
                }
            });

        /// <summary>
        /// These events are static, so subscribers receive them from every menu instance.
        /// </summary>
        public static event EventHandler ScrollToEvent;
        public static event EventHandler<bool> OpenSeachBarEvent;

        public InStoriesNavigationBar NavigationBar
        {
            get { return (InStoriesNavigationBar)GetValue(NavigationBarProperty); }
            set { SetValue(NavigationBarProperty, value); }
        }

        public bool ShowNotificationsBadge
        {
            get { return (bool)GetValue(ShowNotificationsBadgeProperty); }
            set { SetValue(ShowNotificationsBadgeProperty, value); }
        }

        public bool ImpersonationIconIsVisible
        {
            get { return (bool)GetValue(ImpersonationIconIsVisibleProperty); }
            set { SetValue(ImpersonationIconIsVisibleProperty, value); }
        }

        public InStoriesMenu()
        {
            InitializeComponent();

            // Home starts selected with a full-opacity border; the other borders keep the opacity
            // set in XAML.
            selectedOption = HomeOption;
            SetOpacityBorderOptionSelected();

            ISBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }

        private void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            // The profile image is only refreshed when it is unset or still shows a profile icon.
            // For example, a source of "ic_impersonation" contains no "ic_profile", so it is left
            // unchanged.
            if (ProfileOptionCachedImage.Source == null ||
                ProfileOptionCachedImageWhite.Source == null ||
                ProfileOptionCachedImage.Source.ToString().Contains("ic_profile") ||
                ProfileOptionCachedImageWhite.Source.ToString().Contains("ic_profile"))
            {
                changePhoto();
            }
        }

        private void changePhoto()
        {
            if (ImpersonationIconIsVisible)
            {
                ProfileOptionCachedImageWhite.Source = "ic_impersonation_white";
                ProfileOptionCachedImage.Source = "ic_impersonation";
            }
            else
            {
                // Both images get the same file: ic_profile_full.png in the Light theme, and the
                // white variant in any other theme.
                ProfileOptionCachedImage.Source = Application.Current.RequestedTheme == OSAppTheme.Light 
                    ? "ic_profile_full.png" 
                    : "ic_profile_full_white.png";
                ProfileOptionCachedImageWhite.Source = Application.Current.RequestedTheme == OSAppTheme.Light 
                    ? "ic_profile_full.png" 
                    : "ic_profile_full_white.png";
            }
        }

        private async void OnTappedMenuOption(object sender, EventArgs e)
        {
            if (!(sender is StackLayout option))
                return;

            // Re-tapping the selected option is ignored, except for Home, which can be tapped
            // again to raise ScrollToEvent again.
            if (option.StyleId == selectedOption.StyleId && option.StyleId != HomeOption.StyleId)
                return;

            // Any tap other than Search closes the search bar first.
            if (option.StyleId != "SearchOption")
                OpenSeachBarEvent?.Invoke(this, false);


            // Exceptions from page creation or navigation are swallowed, so the highlight can stay
            // on the tapped option.
            try
            {
                Page page = null;

                switch (option.StyleId)
                {
                    case "HomeOption":
                        ActionOnTapHomeOrIsNewPage();
                        break;

                    case "NotificationsOption":
                        // Notifications is highlighted only until the pushed page completes, and
                        // then the selection returns to Home.
                        ActionOnTap(option);

                        page = InStoriesPageFactory.CreateNotificationPage(ShowNotificationsBadge);
                        await Navigation.PushAsync(page);

                        ActionOnTapHomeOrIsNewPage();
                        break;

                    case "SearchOption":
                        ActionOnTap(option);

                        // ResetTabs set this icon to off inside ActionOnTap, so it is switched
                        // back on and Search stays selected.
                        SearchOptionIcon.Source = "ic_search_black_on";
                        OpenSeachBarEvent?.Invoke(this, true);
                        break;

                    case "AddContentOption":
                        ActionOnTap(option);

                        // ContinueWith runs whether GoToPublish succeeds or faults, and off the UI
                        // thread, so the reset to Home is marshalled back to the main thread.
                        await InStoriesNavigationBar.GoToPublish(NavigationBar).ContinueWith(task =>
                        {
                            Device.BeginInvokeOnMainThread(() => ActionOnTapHomeOrIsNewPage());
                        });
                        break;

                    case "ProfileOption":
                        ActionOnTap(option);

                        page = await InStoriesPageFactory.CreateProfilePage(null);
                        await Navigation.PushAsync(page);
                        ActionOnTapHomeOrIsNewPage();
                        break;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// ResetTabs must run before selectedOption changes so that it dims the old option's
        /// border; swapping the two would dim the new option instead.
        /// </summary>
        private void ActionOnTap(StackLayout option)
        {
            ResetTabs();
            selectedOption = option;
            SetOpacityBorderOptionSelected();
        }

        private void ActionOnTapHomeOrIsNewPage()
        {
            ResetTabs();
            selectedOption = HomeOption;
            HomeOptionIcon.Source = "ic_home_tabbar_on";
            SetOpacityBorderOptionSelected();

            // Raised with null event args on every return to Home, including a re-tap on Home.
            ScrollToEvent?.Invoke(this, null);
        }

        private void SetOpacityBorderOptionSelected(double opacity = 1)
        {
            // The first BoxView child is taken to be the option's border.
            selectedOption.Children.FirstOrDefault(c => c is BoxView).Opacity = opacity;
        }

        private void ResetTabs()
        {
            // Only the Home, Search and Notifications icons are reset; the other options change
            // only their border.
            HomeOptionIcon.Source = "ic_home_tabbar_off";
            SetOpacityBorderOptionSelected(OPTION_BORDER_OPACITY_DEFEULT);
            SearchOptionIcon.Source = "ic_search_black";
            NotificationsOptionIcon.Source = "ic_like_border";
        }
    }
}
