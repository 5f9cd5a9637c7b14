using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Content view refreshed by pulling it down (the platform renderer reads the pull): while
    /// IsPullToRefreshEnabled, a pull sets IsRefreshing and runs RefreshCommand; the view model
    /// clears IsRefreshing when done.
    /// </summary>
    public class PullToRefreshLayout : ContentView
    {
        public static readonly BindableProperty IsPullToRefreshEnabledProperty =
            BindableProperty.Create(nameof(IsPullToRefreshEnabled), typeof(bool), typeof(PullToRefreshLayout), true);

        public static readonly BindableProperty IsRefreshingProperty =
            BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(PullToRefreshLayout), false, BindingMode.TwoWay);

        public static readonly BindableProperty RefreshCommandProperty =
            BindableProperty.Create(nameof(RefreshCommand), typeof(ICommand), typeof(PullToRefreshLayout), null);

        public static readonly BindableProperty RefreshColorProperty =
            BindableProperty.Create(nameof(RefreshColor), typeof(Color), typeof(PullToRefreshLayout), Color.Default);

        public static readonly BindableProperty SwipeToBackEnabledProperty =
            BindableProperty.Create(nameof(SwipeToBackEnabled), typeof(bool), typeof(PullToRefreshLayout), true);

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

        public ICommand RefreshCommand
        {
            get { return (ICommand)GetValue(RefreshCommandProperty); }
            set { SetValue(RefreshCommandProperty, value); }
        }

        public Color RefreshColor
        {
            get { return (Color)GetValue(RefreshColorProperty); }
            set { SetValue(RefreshColorProperty, value); }
        }

        /// <summary>
        /// Whether a sideways swipe goes back to the previous page.
        /// </summary>
        public bool SwipeToBackEnabled
        {
            get { return (bool)GetValue(SwipeToBackEnabledProperty); }
            set { SetValue(SwipeToBackEnabledProperty, value); }
        }

        /// <summary>
        /// Set on BoostTheChange pages, whose swipe back follows that module's navigation.
        /// </summary>
        public bool IsBCSwipeBack { get; set; }
    }
}
