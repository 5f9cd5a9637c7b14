/*
 * Code-behind of the search page. It ties the search entry's Completed key to
 * SearchViewModel.SearchAsync while the page is shown. It switches between the people, stores and
 * news tabs by setting the view model's SelectedTab and recolouring the tab titles. The nested
 * template classes give each result list its row content by calling back into the page through
 * root.
 */
using System;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// The named views of SearchPage (built in code by InitializeComponent), its tabs and search
    /// handlers, and the loaders of its three result rows: a person (PeopleItemTemplate), a store
    /// (CreateStoreTemplate) and a news item (LoadDataTemplate).
    /// </summary>
    public partial class SearchPage
    {
        private SearchPage thisSearchPage;
        private InetNavigationBar NavigationBar;
        private InetSearchEntry SearchEntry;
        private UnderlineLabel textTabPeople;
        private UnderlineLabel textTabStores;
        private UnderlineLabel textTabNews;
        private Grid gridTabPeople;
        private Grid gridTabStores;
        private Grid gridTabNews;
        private FlowListView FlowListViewPeople;
        private FlowListView FlowListViewStores;
        private FlowListView FlowListViewNews;

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The handler is added on each appearance and removed in OnDisappearing, so returning
            // to the page never leaves two handlers that would search twice per key press.
            SearchEntry.Completed += SearchPressedEvent;
            MarkSelectedTab();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            SearchEntry.Completed -= SearchPressedEvent;
        }

        private void SearchPressedEvent(object sender, EventArgs e)
        {
            // The search is not awaited, and with no view model bound, pressing search does
            // nothing.
            BindingContext?.SearchAsync().ConfigureAwait(false);
        }

        private void OnTabPeopleTapped(object sender, EventArgs e) => SelectTab(SearchViewModel.SearchTab.People);

        private void OnTabStoresTapped(object sender, EventArgs e) => SelectTab(SearchViewModel.SearchTab.Stores);

        private void OnTabNewsTapped(object sender, EventArgs e) => SelectTab(SearchViewModel.SearchTab.News);

        private void SelectTab(SearchViewModel.SearchTab tab)
        {
            // Without a view model the tab cannot be stored, so the titles are left as they are.
            if (BindingContext == null)
            {
                return;
            }

            BindingContext.SelectedTab = tab;
            MarkSelectedTab();
        }

        /// <summary>
        /// The selected tab's title is black, the others gray.
        /// </summary>
        private void MarkSelectedTab()
        {
            // With no view model, People is treated as selected, so the first appearance colours
            // the people tab black.
            var selectedTab = BindingContext?.SelectedTab ?? SearchViewModel.SearchTab.People;
            var gray = (Color)FindStaticResource("ColorGrayInet");
            textTabPeople.TextColor = selectedTab == SearchViewModel.SearchTab.People ? Color.Black : gray;
            textTabStores.TextColor = selectedTab == SearchViewModel.SearchTab.Stores ? Color.Black : gray;
            textTabNews.TextColor = selectedTab == SearchViewModel.SearchTab.News ? Color.Black : gray;
        }

        private sealed partial class PeopleItemTemplate
        {
            internal object[] parentValues;
            internal SearchPage root;
        }

        private sealed class StoreItemTemplate
        {
            internal object[] parentValues;
            internal SearchPage root;

            /// <summary>
            /// Store rows get their view from the page, so root must be set before this loader is
            /// used.
            /// </summary>
            internal object LoadDataTemplate() => root.CreateStoreTemplate();
        }

        private sealed class NewsItemTemplate
        {
            internal object[] parentValues;
            internal SearchPage root;

            /// <summary>
            /// Unlike stores, news rows go through a DataTemplate from the page, whose
            /// CreateContent builds a new view on each call.
            /// </summary>
            internal object LoadDataTemplate() => root.LoadDataTemplate().CreateContent();
        }
    }
}
