/*
 * Reports the vertical scroll position of a native ListView to the shared
 * ListviewScrollPositionEffect attached to the same element. Below Android M a Java scroll
 * listener is installed; from M on, the view's ScrollChange event is used. Both routes end in
 * RaiseScrollYChanged, which reads the Y of the first visible child, converts pixels to
 * density-independent units and passes the result to the shared effect.
 */
using System;
using System.Linq;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Brarovo.Solrivik.Comun.Effects;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;
using ListView = Android.Widget.ListView;
using static Android.Widget.AbsListView;
using Java.Lang;

namespace Brarovo.Solrivik.Droid.Effects
{
    public class ListviewScrollPositionEffect : PlatformEffect
    {
        private ListView nativeListView;
        private Comun.Effects.ListviewScrollPositionEffect sharedListviewScrollPositionEffect;
        private IOnScrollListener scrollListener;

        protected override void OnAttached()
        {
            // This may be null when the element carries no shared effect; RaiseScrollYChanged then
            // reports nothing.
            sharedListviewScrollPositionEffect = Element.Effects.OfType<Comun.Effects.ListviewScrollPositionEffect>().FirstOrDefault();

            AView view = Control ?? Container;

            if (view is ListView listView)
            {
                nativeListView = listView;

                // View.ScrollChange is available only from API 23, so older versions fall back to
                // AbsListView's scroll listener.
                if (Build.VERSION.SdkInt < BuildVersionCodes.M)
                {
                    scrollListener = new OnScrollListener(this);
                    nativeListView.SetOnScrollListener(scrollListener);
                }
                else
                {
                    nativeListView.ScrollChange += OnScrollChange;
                }
            }
        }

        protected override void OnDetached()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.M)
            {
                scrollListener = null;
            }
            else
            {
                if (nativeListView != null)
                {
                    nativeListView.ScrollChange -= OnScrollChange;
                }
            }
        }

        private void OnScrollChange(object sender, AView.ScrollChangeEventArgs e)
        {
            if (sender is ListView listView)
            {
                RaiseScrollYChanged(listView);
            }
        }

        internal void RaiseScrollYChanged(ListView listView)
        {
            // Child 0 is the first visible row, so the reported value is that row's top offset;
            // for example, -150 px at density 3 reports -50.
            AView view = listView.GetChildAt(0);
            if (view != null)
            {
                sharedListviewScrollPositionEffect?.RaiseOnScrollYChanged((int)(view.GetY() / Forms.Context.Resources.DisplayMetrics.Density));
            }
        }
    }

    public class OnScrollListener : Java.Lang.Object, AbsListView.IOnScrollListener
    {
        /// <summary>
        /// Held weakly so the Java listener does not keep the effect alive once Forms releases it.
        /// </summary>
        private readonly System.WeakReference<ListviewScrollPositionEffect> listviewScrollPositionEffect;
        public OnScrollListener(ListviewScrollPositionEffect listviewScrollPositionEffect)
        {
            this.listviewScrollPositionEffect = new System.WeakReference<ListviewScrollPositionEffect>(listviewScrollPositionEffect);
        }

        public void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
        {
            if (view is ListView listView)
            {
                if (listviewScrollPositionEffect != null && listviewScrollPositionEffect.TryGetTarget(out ListviewScrollPositionEffect effect))
                {
                    effect?.RaiseScrollYChanged(listView);
                }
            }
        }

        /// <summary>
        /// Scroll state changes are not needed here; only position updates are forwarded.
        /// </summary>
        public void OnScrollStateChanged(AbsListView view, [GeneratedEnum] Android.Widget.ScrollState scrollState)
        {
        }
    }
}
