/*
 * Turns touch input on a SwipeGestureGrid into swipe and tap calls on that element. Each Touch and
 * GenericMotion event is passed to a GestureDetector. Its listener decides, per gesture, whether
 * the input is a horizontal swipe or a confirmed single tap. The handlers are attached when an
 * element arrives and detached when it leaves or the renderer is disposed.
 */
using System;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Droid.Renderers;
using Android.Content;
using Android.Views;
using TouchEventArgs = Android.Views.View.TouchEventArgs;
using Android.Runtime;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;


[assembly: ExportRenderer(typeof(SwipeGestureGrid), typeof(SwipeGestureGridRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    public class SwipeGestureGridRenderer : ViewRenderer, Android.Views.View.IOnTouchListener
    {
        /// <summary>
        /// Both are rebuilt for each new element, so the listener always holds the element
        /// currently rendered.
        /// </summary>
        FancyGestureListener gestureListener;
        GestureDetector detector;

        public SwipeGestureGridRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);
            // Detaching first matters because the new-element branch subscribes again; without it,
            // a reused renderer would feed each event to the detector twice.
            if (e.OldElement != null)
            {
                Unsubscribe();
            }
            if (e.NewElement != null)
            {
                gestureListener = new FancyGestureListener((e.NewElement as SwipeGestureGrid));
                detector = new GestureDetector(gestureListener);
                GenericMotion += HandleGenericMotion;
                Touch += HandleTouch;
            }
        }
        protected override void Dispose(bool disposing)
        {
            Unsubscribe();
            base.Dispose(disposing);
        }
        void Unsubscribe()
        {
            GenericMotion -= HandleGenericMotion;
            Touch -= HandleTouch;
        }
        void HandleTouch(object sender, TouchEventArgs e)
        {
            detector.OnTouchEvent(e.Event);
        }
        void HandleGenericMotion(object sender, GenericMotionEventArgs e)
        {
            detector.OnTouchEvent(e.Event);
        }
        public override bool OnGenericMotionEvent(MotionEvent e)
        {
            return base.OnGenericMotionEvent(e);
        }

        public bool OnTouch(Android.Views.View v, MotionEvent e)
        {
            base.OnTouchEvent(e);
            return true;
        }
    }

    /// <summary>
    /// Holds per-drag state for one element. OnDown starts a gesture, OnScroll may raise at most
    /// one swipe for it, and a confirmed single tap raises a tap.
    /// </summary>
    class FancyGestureListener : GestureDetector.SimpleOnGestureListener
    {
        private readonly SwipeGestureGrid element;
        /// <summary>
        /// Cleared on every OnDown and set once a swipe has fired, so a long drag yields one swipe
        /// and not dozens.
        /// </summary>
        private bool swipeRaised;

        public FancyGestureListener(SwipeGestureGrid element)
        {
            this.element = element;
        }

        public override bool OnDown(MotionEvent e)
        {
            swipeRaised = false;
            return base.OnDown(e);
        }

        public override bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            // Only mostly horizontal movement counts as a swipe. OnScroll fires many times per
            // drag, so only the first horizontal step of a drag raises a swipe event.
            if (!swipeRaised && Math.Abs(distanceX) > Math.Abs(distanceY))
            {
                swipeRaised = true;
                // GestureDetector reports distanceX as previous X minus current X. Moving from
                // x=200 to x=180 gives 20, a left swipe; moving from 180 to 200 gives -20, a right
                // swipe.
                if (distanceX <= 0)
                {
                    element.OnSwipeRight(null);
                }
                else
                {
                    element.OnSwipeLeft(null);
                }
            }

            // Returning true consumes every scroll, including vertical ones that raise nothing.
            return true;
        }

        /// <summary>
        /// The detector calls this only after ruling out a double tap, so the first half of a
        /// double tap is never reported as a tap.
        /// </summary>
        public override bool OnSingleTapConfirmed(MotionEvent e)
        {
            element.OnTapped(null);
            return true;
        }
    }
}
