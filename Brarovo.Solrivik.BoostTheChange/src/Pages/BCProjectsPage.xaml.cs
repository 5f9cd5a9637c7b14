/*
 * Shows the project list page and keeps its look and subscriptions in step with its visibility.
 * The constructor picks the pull-to-refresh colour per platform. Each appearance sets a dark
 * status bar, shows the bottom menu and loads the empty-search image from configuration. It also
 * subscribes to OS theme changes and to project-detail messages, which go to the view model's
 * ProjectDetail. Disappearing removes both subscriptions and clears each item's translated title.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.BoostTheChange.ContentViews;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCProjectsPage : BCProjectsPageXaml
    {
        public BCProjectsPage()
        {
            InitializeComponent();

            // iOS uses the white resource; every other platform uses the black one.
            if (Device.RuntimePlatform == Device.iOS)
            {
                PullToRefreshLayout.RefreshColor = (Color)Application.Current.Resources["ColorWhiteBoostTheChange"];
            }
            else
            {
                PullToRefreshLayout.RefreshColor = (Color)Application.Current.Resources["ColorBlackBoostTheChange"];
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            statusBarStyleManager.SetDarkTheme();
            // Removed again in OnDisappearing, so repeated appearances never stack handlers on
            // this event.
            BCBaseViewModel.UpdateOSAppTheme += App_UpdateOSAppTheme;
            BCRootPage.RootPageInstance.ShowBottomMenu();
            MessagingCenter.Subscribe<BCProjectItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_DETAIL_PROJECT", BindingContext.ProjectDetail);

            // The cast and key lookup throw if the configuration entry is not a dictionary or
            // lacks "emptySearchImage".
            string emptySeachImage = ((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["emptySearchImage"].ToString();
            NoResults.Source = RouterUtils.GetGraphQLUrlImage(emptySeachImage, RouterUtils.ErrorImageEnum.emptySearch);
        }

        protected override void OnDisappearing()
        {
            BCBaseViewModel.UpdateOSAppTheme -= App_UpdateOSAppTheme;
            MessagingCenter.Unsubscribe<BCProjectItem>(this, "MESSAGING_CENTER_BOOST_THE_CHANGE_DETAIL_PROJECT");
            // Both the page item and its list may be null, in which case nothing is cleared.
            if (BindingContext.ProjectPageItem?.BCProjectItems != null)
            {
                foreach (var item in BindingContext.ProjectPageItem.BCProjectItems)
                {
                    item.TranslatedTitle = null;
                }
            }
            base.OnDisappearing();
        }

        /// <summary>
        /// Reapplies the dark status bar whenever the OS theme changes while the page is showing.
        /// </summary>
        private void App_UpdateOSAppTheme(object sender, OSAppTheme e)
        {
            statusBarStyleManager.SetDarkTheme();
        }
    }
}
