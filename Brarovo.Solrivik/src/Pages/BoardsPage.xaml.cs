/*
 * Shows boards with a toggleable search bar: first appearance initializes the bound view model,
 * each appearance marks boards as the current site section and hooks search entry completion, and
 * taps swap the search and category grids.
 */
using System;

using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public partial class BoardsPage : BoardsPageXaml
    {
        public BoardsPage()
        {
            InitializeComponent();                     
        }

        protected async override void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            await BindingContext.InitializeAsync();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.BoardsValue;

            // Removed again in OnDisappearing, so repeated appearances keep a single handler
            // attached.
            SearchEntry.Completed += SearchPressedEvent;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            SearchEntry.Completed -= SearchPressedEvent;
        }

        private void Search_Tapped(object sender, EventArgs e)
        {

            SearchGrid.IsVisible = true;
            CategoryGrid.IsVisible = false;
        }

        private void CloseSearch_Tapped(object sender, EventArgs e)
        {

            SearchGrid.IsVisible = false;
            CategoryGrid.IsVisible = true;

            var view = sender as Grid;

            var vm = view.BindingContext as BoardsViewModel;

            if(vm != null)
            {
                // The filter is cleared before searching again, so closing the bar reruns the
                // search with no text.
                vm.SearchFilter = string.Empty;
                vm.SearchBoardsAsync().ConfigureAwait(false);
            }
        }

        private void SearchPressedEvent(object sender, EventArgs e)
        {
            // The search task is started but not awaited, so the handler returns at once.
            BindingContext.SearchBoardsAsync().ConfigureAwait(false);
        }
    }
}
