/*
 * Each time the page appears it shows the menu and sets the navigation bar to a Home action and
 * the page title. It reloads published activities only when the binding context has flagged a
 * refresh, and not on the appearance that follows OnFirstAppearing.
 */
using System;
using Brarovo.Solrivik.WeShare.ContentViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public partial class WSMyAreaPage : WSMyAreaPageXaml
    {
        /// <summary>
        /// Static, so one value is shared by every instance of this page; it is cleared at the end
        /// of each OnAppearing.
        /// </summary>
        static bool isFirstAppearing = false;

        public WSMyAreaPage()
        {
            InitializeComponent();
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            isFirstAppearing = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            WSRootPage.ShowMenu();

            WSRootPage.ConfigureNavigationBarActions(Navigation,
                                                     new NavigationBarConfiguration(WeShareNavigationBar.NavigationAction.Home,
                                                                                    WeShareNavigationBar.NavigationAction.None,
                                                                                    WeShareNavigationBar.NavigationAction.None)
                                                     {
                                                         Title = this.Title
                                                     });


            // The flag is reset before loading, so one request triggers one reload.
            if (!isFirstAppearing && BindingContext.PublishedActivitiesRefresh)
            {
                BindingContext.PublishedActivitiesRefresh = false;
                // Not awaited, so OnAppearing returns before the data has loaded.
                LoadActivities();
            }

            isFirstAppearing = false;
        }

        async void LoadActivities()
        {
            await BindingContext.RefreshDataAsync();
        }
	}
}
