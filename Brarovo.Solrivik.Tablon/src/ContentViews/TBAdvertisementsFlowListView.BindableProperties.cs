/*
 * Declares the bindable properties through which a page or view model drives this advertisements
 * view: the item collection, column count, header and pull-to-refresh state, and the commands for
 * favoriting, unfavoriting, tapping an item, reaching the last item, searching, posting, the menu
 * and refreshing. Every one is registered with BindingMode.TwoWay, so a value set on the view is
 * also written back to the bound source. Only HeaderIsVisible and IsRefreshing register change
 * callbacks.
 */
using System.Windows.Input;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ContentViews {
    public partial class TBAdvertisementsFlowListView : ContentView {
        /// <summary>
        /// One static logger shared by every instance of the view.
        /// </summary>
        private static Logger LOG = LoggerFactory.GetLogger(typeof(TBAdvertisementsFlowListView));

        #region Bindable Properties
        /// <summary>
        /// Defaults to null, so the view holds no items until a collection is bound; the value must
        /// be a RangeEnabledObservableCollection of AdvertisementItem.
        /// </summary>
        public static readonly BindableProperty AdvertisementItemsProperty =
            BindableProperty.Create(nameof(AdvertisementItems), typeof(RangeEnabledObservableCollection<AdvertisementItem>), typeof(TBAdvertisementsFlowListView), null, BindingMode.TwoWay);

        /// <summary>
        /// Defaults to two columns when nothing is bound.
        /// </summary>
        public static readonly BindableProperty ColumnsCountProperty =
            BindableProperty.Create(nameof(ColumnsCount), typeof(int), typeof(TBAdvertisementsFlowListView), 2, BindingMode.TwoWay);

        public static readonly BindableProperty WelcomeImageProperty =
            BindableProperty.Create(nameof(WelcomeImage), typeof(string), typeof(TBAdvertisementsFlowListView), string.Empty, BindingMode.TwoWay);

        /// <summary>
        /// Starts as true; HeaderIsVisibleChanged runs only when the value actually changes, not
        /// for this initial default.
        /// </summary>
        public static readonly BindableProperty HeaderIsVisibleProperty =
            BindableProperty.Create(nameof(HeaderIsVisible), typeof(bool), typeof(TBAdvertisementsFlowListView), true, BindingMode.TwoWay, propertyChanged: HeaderIsVisibleChanged);

        public static readonly BindableProperty IsPullToRefreshEnabledProperty =
            BindableProperty.Create(nameof(IsPullToRefreshEnabled), typeof(bool), typeof(TBAdvertisementsFlowListView), false, BindingMode.TwoWay);

        /// <summary>
        /// Starts as false; IsRefreshingChanged runs on each change of the value.
        /// </summary>
        public static readonly BindableProperty IsRefreshingProperty =
            BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(TBAdvertisementsFlowListView), false, BindingMode.TwoWay, propertyChanged: IsRefreshingChanged);

        /// <summary>
        /// Like each command property below, it defaults to null until a command is bound.
        /// </summary>
        public static readonly BindableProperty FavoriteCommandProperty =
            BindableProperty.Create(nameof(FavoriteCommand), typeof(ICommand), typeof(TBAdvertisementsFlowListView), null, BindingMode.TwoWay);

        public static readonly BindableProperty UnFavoriteCommandProperty =
            BindableProperty.Create(nameof(UnFavoriteCommand), typeof(ICommand), typeof(TBAdvertisementsFlowListView), null, BindingMode.TwoWay);

        public static readonly BindableProperty LastItemAppearingCommandProperty =
            BindableProperty.Create(nameof(LastItemAppearingCommand), typeof(ICommand), typeof(TBAdvertisementsFlowListView), null, BindingMode.TwoWay);

        public static readonly BindableProperty AdvertisementTappedCommandProperty =
            BindableProperty.Create(nameof(AdvertisementTappedCommand), typeof(ICommand), typeof(TBAdvertisementsFlowListView), null, BindingMode.TwoWay);

        public static readonly BindableProperty SearchCommandProperty =
            BindableProperty.Create(nameof(SearchCommand), typeof(ICommand), typeof(TBAdvertisementsFlowListView), null, BindingMode.TwoWay);

        public static readonly BindableProperty PostCommandProperty =
            BindableProperty.Create(nameof(PostCommand), typeof(ICommand), typeof(TBAdvertisementsFlowListView), null, BindingMode.TwoWay);

        public static readonly BindableProperty MenuCommandProperty =
            BindableProperty.Create(nameof(MenuCommand), typeof(ICommand), typeof(TBAdvertisementsFlowListView), null, BindingMode.TwoWay);

        /// <summary>
        /// Holds the refresh command separately from IsPullToRefreshEnabled and IsRefreshing; these
        /// registrations do not tie the three together.
        /// </summary>
        public static readonly BindableProperty RefreshCommandProperty =
            BindableProperty.Create(nameof(RefreshCommand), typeof(ICommand), typeof(TBAdvertisementsFlowListView), null, BindingMode.TwoWay);


        #endregion Bindable Properties

    }
}
