/*
 * Code-behind for a Xamarin.Forms explore page that wires the screen to its view model. The
 * constructor picks a per-platform list host and refresh colour. On each appearance the page
 * subscribes MessagingCenter messages that call view model methods, and it reloads content only
 * when it is opened from the bottom bar and this is not its first appearance. On disappearing it
 * removes those subscriptions, clears translated text on the listed items and resets the
 * bottom-bar flag. Close hands navigation to the page service.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using System.Linq;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCExplorePage : BCExplorePageXaml, IClosable
    {
        /// <summary>
        /// Set in OnFirstAppearing and cleared by the next OnAppearing that sees
        /// IsComingFromBottomBar, so that appearance skips the reload.
        /// </summary>
        bool isFirstAppearing;

        /// <summary>
        /// Reset to false in every OnDisappearing, so it must be set again before each appearance
        /// that should reload.
        /// </summary>
        public bool IsComingFromBottomBar { get; set; }

        public BCExplorePage()
        {
            InitializeComponent();
            // Only iOS places MainListView into ListContainerView here, and the refresh colour
            // comes from a different resource on each platform.
            if (Device.RuntimePlatform == Device.iOS)
            {
                ListContainerView.Content = MainListView;
                PullToRefreshLayout.RefreshColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
            }
            else
            {
                PullToRefreshLayout.RefreshColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"];
            }
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            BCRootPage.RootPageInstance.SetBottomSelectedPage(this);

            isFirstAppearing = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            statusBarStyleManager.SetDarkTheme();
            // Removed again in OnDisappearing; without that, the static event would keep this page
            // referenced and add another handler on each appearance.
            BCBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;

            BCRootPage.RootPageInstance.ShowBottomMenu();

            // Each subscription is keyed by this page and a message name and removed in
            // OnDisappearing, so these messages reach the view model only while the page is shown.
            MessagingCenter.Subscribe<Model.ObservationBaseItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_VIEW_MORE", BindingContext.GoToObservationDetail);
            MessagingCenter.Instance.Subscribe<Model.SubCategoryItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_SUBCATEGORY_SELECTED", BindingContext.ChangeSelectedSubcategory);
            MessagingCenter.Instance.Subscribe<Model.CategoryItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_CATEGORY_SELECTED", BindingContext.ChangeSelectedCategory);
            MessagingCenter.Subscribe<Model.BCProjectItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_DETAIL_PROJECT", BindingContext.ProjectDetail);

            // Example: the first bottom-bar appearance with the flag set only clears the flag, and
            // a later bottom-bar appearance calls InitializePageAsync(false); other appearances
            // reload nothing.
            if (IsComingFromBottomBar)
            {
                if (isFirstAppearing)
                {
                    isFirstAppearing = false;
                    //need to check this not to reload content when the screen came from out from the Menu
                }
                else
                    ViewModel.InitializePageAsync(false);
            }
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<Model.ObservationBaseItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_VIEW_MORE");
            MessagingCenter.Unsubscribe<Model.SubCategoryItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_SUBCATEGORY_SELECTED");
            MessagingCenter.Unsubscribe<Model.CategoryItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_CATEGORY_SELECTED");
            MessagingCenter.Unsubscribe<Model.BCProjectItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_DETAIL_PROJECT");

            // Null lists are skipped; items of other types keep their text.
            if (BindingContext.ObservationItems != null)
            {
                foreach (var observation in BindingContext.ObservationItems)
                {
                    if (observation is Model.ObservationItem)
                    {
                        ((Model.ObservationItem)observation).TranslatedDescription = null;
                    }
                    else if (observation is Model.ObservationSummaryItem)
                    {
                        ((Model.ObservationSummaryItem)observation).TranslatedTitle = null;
                    }
                }
            }

            if(BindingContext.ProjectList != null)
            {
                foreach (var project in BindingContext.ProjectList)
                {
                    project.TranslatedTitle = null;
                }
            }
            IsComingFromBottomBar = false;

            BCBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
            base.OnDisappearing();
        }

        /// <summary>
        /// Reapplies the dark status bar style when the theme changes while the page is shown.
        /// </summary>
        void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            statusBarStyleManager.SetDarkTheme();
        }

        /// <summary>
        /// The home call is not awaited; the returned task is already complete.
        /// </summary>
        public Task Close()
        {
            Facades.Get<IPageService>().OpenInetHome(true, null);
            return Task.CompletedTask;
        }
    }
}
