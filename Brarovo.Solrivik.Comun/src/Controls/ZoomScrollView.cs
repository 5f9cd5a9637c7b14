using System;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// ScrollView whose content can be zoomed between MinimumZoom and MaximumZoom; the platform
    /// renderer does the pinch and raises OnScaleChanged with the new scale.
    /// </summary>
    public class ZoomScrollView : ScrollView
    {
        public static readonly BindableProperty MinimumZoomProperty =
            BindableProperty.Create(nameof(MinimumZoom), typeof(double), typeof(ZoomScrollView), 1d);

        public static readonly BindableProperty MaximumZoomProperty =
            BindableProperty.Create(nameof(MaximumZoom), typeof(double), typeof(ZoomScrollView), 1d);

        public event EventHandler<double> OnScaleChanged;

        public event EventHandler OnSingleTapped;

        public double MinimumZoom
        {
            get { return (double)GetValue(MinimumZoomProperty); }
            set { SetValue(MinimumZoomProperty, value); }
        }

        public double MaximumZoom
        {
            get { return (double)GetValue(MaximumZoomProperty); }
            set { SetValue(MaximumZoomProperty, value); }
        }

        public ZoomScrollView()
        {
            var tap = new TapGestureRecognizer();
            // A single tap on the zoomed content is reported to the page (it closes the viewer).
            tap.Tapped += (sender, e) => OnSingleTapped?.Invoke(this, EventArgs.Empty);
            GestureRecognizers.Add(tap);
        }
    }
}
