/*
 * Code-behind for a fashion summary carousel page that hides the slide-up menu and status bar
 * while it is shown and restores them when it closes, except on iOS while a fashion detail is
 * opening. The previous and next taps move the carousel one item and then force the new current
 * view to lay out again. TitleMargin and SafeArea are computed on first read and cached.
 */
using Xamarin.Forms.Xaml;
using PanCardView;
using Brarovo.Solrivik.ViewModels;
using Brarovo.Solrivik.Comun.Services;
using System;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FashionSummaryPage : FashionSummaryPageXaml
    {
        Thickness? titleMargin;
        /// <summary>
        /// The left and right margin is each 12% of the carousel width, so a width of 400 gives 48;
        /// because the value is cached on first read, later width changes are not picked up.
        /// </summary>
        public Thickness TitleMargin => titleMargin ?? (titleMargin = new Thickness(SummaryCarouselView.Width * 0.12, 0.00)).Value ;

        Thickness? safeArea;
        public Thickness SafeArea
        {
            get
            {
                // The insets are read once from the root page's iOS safe area and kept.
                if (safeArea == null)
                {
                    safeArea = RootPage.Instance().On<Xamarin.Forms.PlatformConfiguration.iOS>().SafeAreaInsets();

                    //Adjustment for old iOS versions and some Android devices TopInset equals only to statusbar height
                    if (safeArea.Value.Top <= 20)
                    {
                        // On Android the top inset is set to 0, while other platforms keep the
                        // insets as they are.
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            safeArea = new Thickness(safeArea.Value.Left, 0, safeArea.Value.Right, safeArea.Value.Bottom);
                        }
                        else
                        {
                            safeArea = new Thickness(safeArea.Value.Left, safeArea.Value.Top, safeArea.Value.Right, safeArea.Value.Bottom);
                        }
                    }
                }
                return safeArea.Value;
            }
        }

        public FashionSummaryPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            RootPage.Instance().HideSlideUpMenu(true).SetUseSafeAreaFromHideMenu(false);
            PlatformService.HideStatusBar();
            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.FashionValue;
        }

        protected override void OnDisappearing()
        {
            //Avoid show/hide Status Bar and StatusBar height recalculation on close animation
            if (Device.RuntimePlatform != Device.iOS || !((FashionSummaryViewModel)BindingContext).IsOpeningFashionDetail)
            {
                // This reverses the menu and status bar changes made in OnAppearing; the condition
                // above casts BindingContext only on iOS, where it must be a
                // FashionSummaryViewModel.
                RootPage.Instance().ShowSlideUpMenu().SetUseSafeAreaFromHideMenu(true);
                PlatformService.ShowStatusBar();
            }

            base.OnDisappearing();
        }

        void PreviousCarouselTapped(object sender, EventArgs e)
        {
            // A tap is ignored while the carousel is animating or when it is already at the first
            // item.
            if (SummaryCarouselView.IsAutoInteractionRunning || SummaryCarouselView.IsUserInteractionRunning || SummaryCarouselView.SelectedIndex <= 0)
            {
                return;
            }

            SummaryCarouselView.SelectedIndex--;
            FixLabelHeightRecalculation();
        }

        void NextCarouselTapped(object sender, EventArgs e)
        {
            // A tap is also ignored at the last item: with 5 items at index 4, 4 + 1 >= 5 stops
            // the step.
            if (SummaryCarouselView.IsAutoInteractionRunning || SummaryCarouselView.IsUserInteractionRunning || SummaryCarouselView.SelectedIndex + 1 >= SummaryCarouselView.ItemsCount)
            {
                return;
            }

            SummaryCarouselView.SelectedIndex++;
            FixLabelHeightRecalculation();
        }

        void FixLabelHeightRecalculation()
        {
            ((Layout<View>)SummaryCarouselView.CurrentView)?.ForceLayout();
        }
    }
}
