/*
 * A ContentView that holds zoom settings and turns calls to its six public methods into matching
 * events; for example, ZoomChanged raises OnZoomChanged with the new zoom value as its argument.
 * Each method does nothing when no handler is subscribed. The scale limits, which default to 1 and
 * 5, along with ZoomTarget and CurrentZoomTargetPosition, are plain properties that nothing in
 * this class reads or enforces.
 */
using System;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class ZoomableView : ContentView
    {
        public double MinimumScale { get; set; } = 1;

        public double MaximumScale { get; set; } = 5;

        public View ZoomTarget { get; set; }

        public Point CurrentZoomTargetPosition { get; set; } = Point.Zero;

        public event EventHandler OnZoomStart;

        public event EventHandler OnPreZoomStart;

        public event EventHandler<double> OnZoomChanged;

        public event EventHandler OnZoomEnd;

        public event EventHandler OnDoubleTap;

        public event EventHandler OnSingleTap;

        public void ZoomStart() 
        {
            OnZoomStart?.Invoke(this, EventArgs.Empty);
        }

        public void PreZoomStart()
        {
            OnPreZoomStart?.Invoke(this, EventArgs.Empty);
        }

        public void ZoomEnd()
        {
            OnZoomEnd?.Invoke(this, EventArgs.Empty);
        }

        public void ZoomChanged(double zoom)
        {
            OnZoomChanged?.Invoke(this, zoom);
        }

        public void DoubleTap()
        {
            OnDoubleTap?.Invoke(this, EventArgs.Empty);
        }

        public void SingleTap()
        {
            OnSingleTap?.Invoke(this, EventArgs.Empty);
        }
    }
}
