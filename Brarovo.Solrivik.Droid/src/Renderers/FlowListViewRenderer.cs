/*
 * Extends the custom list renderer to report list scrolling back to the FlowListView. Scroll-state
 * changes are converted to the Xamarin enum and forwarded. While the first item is at the top of
 * the window, its vertical offset is passed to the element's LinkAction.
 */
using Android.Content;
using Android.Runtime;
using Android.Widget;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Droid.Extensions;
using Brarovo.Solrivik.Droid.Renderers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Android.Widget.AbsListView;
using static Brarovo.Solrivik.Comun.Controls.FlowListView;

[assembly: ExportRenderer(typeof(Brarovo.Solrivik.Comun.Controls.FlowListView), typeof(FlowListViewRenderer))]

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class FlowListViewRenderer : CustomListViewRenderer
    {
        private Android.Widget.ListView NativeListView => Control;

        /// <summary>
        /// Native-handle constructor; it ignores both arguments and calls the parameterless base
        /// constructor.
        /// </summary>
        public FlowListViewRenderer(IntPtr p, JniHandleOwnership o) : base()
        {
        }

        public FlowListViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnScrollStateChanged(object sender, ScrollStateChangedEventArgs e)
        {
            if (e != null)
            {
                base.OnScrollStateChanged(sender, e);
                (Element as FlowListView)?.OnScrollStateChanged(e.ScrollState.ToXamarinScrollState());
            }
        }

        protected override void OnScrollChange(object sender, ScrollEventArgs e)
        {
            base.OnScrollChange(sender, e);

            var firstVisiblePosition = NativeListView.FirstVisiblePosition;
            var view = NativeListView.GetChildAt(firstVisiblePosition);
            // Child index and adapter position match only when the first visible position is 0,
            // which is the only case reported. A child at Y -40 yields an offset of 40.
            var topsVisibleView = view?.GetY() ?? 0;
            if (firstVisiblePosition != 0) return;
            (Element as FlowListView)?.LinkAction?.Invoke(-topsVisibleView);
        }

        protected override void OnDetachedFromWindow()
        {
            // Skips the base detachment when the native list no longer exists.
            if (Control == null) return;
            base.OnDetachedFromWindow();
        }
    }
}
