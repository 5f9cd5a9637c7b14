using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// ScrollView on which a sideways swipe goes back to the previous page, unless
    /// SwipeToBackEnabled is false (the platform renderer reads the swipe).
    /// </summary>
    public class ScrollView : Xamarin.Forms.ScrollView
    {
        public static readonly BindableProperty SwipeToBackEnabledProperty =
            BindableProperty.Create(nameof(SwipeToBackEnabled), typeof(bool), typeof(ScrollView), true);

        public bool SwipeToBackEnabled
        {
            get { return (bool)GetValue(SwipeToBackEnabledProperty); }
            set { SetValue(SwipeToBackEnabledProperty, value); }
        }
    }
}
