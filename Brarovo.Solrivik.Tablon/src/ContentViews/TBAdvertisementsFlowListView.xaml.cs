/*
 * Exposes the advert list's data, layout settings and commands as bindable properties, so a
 * hosting page can bind them to its view model while the inner list binds to this view. Two static
 * change callbacks copy new values onto the inner list: header visibility onto its Header view and
 * the refresh state onto its IsRefreshing. OnItemAppearing turns the appearance of the last row
 * into a LastItemAppearingCommand call. The host page must call OnDisappearing for the inner list
 * to receive that event.
 */
using System.Collections;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Model;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Tablon.ContentViews
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TBAdvertisementsFlowListView: ContentView
	{
        #region Properties

        public RangeEnabledObservableCollection<AdvertisementItem> AdvertisementItems
        {
            get { return (RangeEnabledObservableCollection<AdvertisementItem>)GetValue(AdvertisementItemsProperty); }
            set { SetValue(AdvertisementItemsProperty, value); }
        }

        public int ColumnsCount
        {
            get { return (int)GetValue(ColumnsCountProperty); }
            set { SetValue(ColumnsCountProperty, value); }
        }

        public string WelcomeImage
        {
            get { return (string)GetValue(WelcomeImageProperty); }
            set { SetValue(WelcomeImageProperty, value); }
        }

        public bool HeaderIsVisible
        {
            get { return (bool)GetValue(HeaderIsVisibleProperty); }
            set { SetValue(HeaderIsVisibleProperty, value); }
        }

        public bool IsPullToRefreshEnabled
        {
            get { return (bool)GetValue(IsPullToRefreshEnabledProperty); }
            set { SetValue(IsPullToRefreshEnabledProperty, value); }
        }

        public bool IsRefreshing
        {
            get { return (bool)GetValue(IsRefreshingProperty); }
            set { SetValue(IsRefreshingProperty, value); }
        }

        public ICommand FavoriteCommand
        {
            get { return (ICommand)GetValue(FavoriteCommandProperty); }
            set { SetValue(FavoriteCommandProperty, value); }
        }

        public ICommand UnFavoriteCommand
        {
            get { return (ICommand)GetValue(UnFavoriteCommandProperty); }
            set { SetValue(UnFavoriteCommandProperty, value); }
        }

        public ICommand LastItemAppearingCommand
        {
            get { return (ICommand)GetValue(LastItemAppearingCommandProperty); }
            set { SetValue(LastItemAppearingCommandProperty, value); }
        }

        public ICommand AdvertisementTappedCommand
        {
            get { return (ICommand)GetValue(AdvertisementTappedCommandProperty); }
            set { SetValue(AdvertisementTappedCommandProperty, value); }
        }

        public ICommand SearchCommand
        {
            get { return (ICommand)GetValue(SearchCommandProperty); }
            set { SetValue(SearchCommandProperty, value); }
        }

        public ICommand PostCommand
        {
            get { return (ICommand)GetValue(PostCommandProperty); }
            set { SetValue(PostCommandProperty, value); }
        }

        public ICommand MenuCommand
        {
            get { return (ICommand)GetValue(MenuCommandProperty); }
            set { SetValue(MenuCommandProperty, value); }
        }

        public ICommand RefreshCommand
        {
            get { return (ICommand)GetValue(RefreshCommandProperty); }
            set { SetValue(RefreshCommandProperty, value); }
        }

        #endregion Properties

        #region Property changes

        /// <summary>
        /// Shows or hides the list header (welcome image, search and publish buttons).
        /// </summary>
        private static void HeaderIsVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The pattern match skips the update when the list is not built yet or its header is
            // null or not a View, so an early change is dropped instead of throwing.
            if (((TBAdvertisementsFlowListView)bindable).FlowListView?.Header is View header)
            {
                // The unboxing cast relies on newValue being a bool, matching the property's type.
                header.IsVisible = (bool)newValue;
            }
        }

        /// <summary>
        /// Ends (or shows) the list's pull-to-refresh indicator when the host's refresh state
        /// changes.
        /// </summary>
        private static void IsRefreshingChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (TBAdvertisementsFlowListView)bindable;
            // Guards a change that arrives while FlowListView is still null, so such a value is
            // not passed on by this callback.
            if (view.FlowListView != null)
            {
                // Copying the value across is how a host stops the list's spinner: setting
                // IsRefreshing to false here sets it to false on the list.
                view.FlowListView.IsRefreshing = (bool)newValue;
            }
        }

        #endregion Property changes

        #region Events

        /// <summary>
        /// The list's rows hold ColumnsCount advertisements each; when the last row appears the
        /// next page is asked for through LastItemAppearingCommand.
        /// </summary>
        private void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // ItemIndex counts rows, not adverts. With ColumnsCount 2 and 7 adverts there are 4
            // rows, so the command fires at index 3. If ItemsSource is not an IList, nothing
            // fires.
            if (FlowListView.ItemsSource is IList rows && e.ItemIndex == rows.Count - 1
                && LastItemAppearingCommand != null && LastItemAppearingCommand.CanExecute(null))
            {
                // Execute gets null, the same parameter CanExecute was checked with. Each time the
                // last row appears the command runs again, unless CanExecute returns false.
                LastItemAppearingCommand.Execute(null);
            }
        }

        /// <summary>
        /// Called by the hosting page when it disappears.
        /// </summary>
        public void OnDisappearing()
        {
            // Forwards the page's disappearing event to the inner list, which has no other way to
            // learn of it here.
            FlowListView.OnDisappearing();
        }

        #endregion Events
    }
}
