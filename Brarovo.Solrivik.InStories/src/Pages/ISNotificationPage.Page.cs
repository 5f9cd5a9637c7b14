using System;
using System.Linq;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.InStories.ContentViews;
using Brarovo.Solrivik.InStories.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Pages
{
    /// <summary>
    /// Constructor, appearing and the handlers of the notification page built by
    /// InitializeComponent: the tabs and the swipe on a row, which shows or hides its delete
    /// button.
    /// </summary>
    public partial class ISNotificationPage : ISNotificationPageXaml
    {
        private const double OPTION_BORDER_OPACITY_DEFEULT = 0.1;
        private const double OPTION_BORDER_OPACITY_SELECTED = 1;

        public ISNotificationPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            new NavigationBarConfiguration(InStoriesNavigationBar.NavigationAction.Back, InStoriesNavigationBar.NavigationAction.None).Configure(NavigationBar);
            SelectTab(BindingContext?.IsAllTabSelected ?? true);
            BindingContext?.Initialize();
        }

        private object LoadNotificationTemplate()
        {
            return new NotificationRowTemplate { root = this }.LoadDataTemplate();
        }

        private void OnTabTapped(object sender, EventArgs e)
        {
            SelectTab(sender == gridTabAll);
        }

        /// <summary>
        /// The selected tab's text and underline are highlighted. The All tab binds the list again:
        /// the Requests trigger, on leaving, puts back the list it replaced, not its binding.
        /// </summary>
        private void SelectTab(bool allTab)
        {
            if (allTab)
                NotificationListView.SetBinding(FlowListView.FlowItemsSourceProperty, "AllNotificationItems");
            textTabAll.SetDynamicResource(Label.TextColorProperty, allTab ? "SecondaryColor" : "GrayColor");
            textTabRequests.SetDynamicResource(Label.TextColorProperty, allTab ? "GrayColor" : "SecondaryColor");
            gridTabAll.Children.OfType<BoxView>().Last().Opacity = allTab ? OPTION_BORDER_OPACITY_SELECTED : OPTION_BORDER_OPACITY_DEFEULT;
            gridTabRequests.Children.OfType<BoxView>().Last().Opacity = allTab ? OPTION_BORDER_OPACITY_DEFEULT : OPTION_BORDER_OPACITY_SELECTED;
        }

        private void OnSwipeLeft(object sender, EventArgs e)
        {
            if ((sender as BindableObject)?.BindingContext is NotificationItem item)
            {
                item.ShowDeleteButton = true;
            }
        }

        private void OnSwipeRight(object sender, EventArgs e)
        {
            if ((sender as BindableObject)?.BindingContext is NotificationItem item)
            {
                item.ShowDeleteButton = false;
            }
        }

        private sealed partial class NotificationRowTemplate
        {
            internal ISNotificationPage root;
        }
    }
}
