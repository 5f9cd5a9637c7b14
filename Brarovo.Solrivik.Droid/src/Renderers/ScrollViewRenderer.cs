/*
 * Scroll view renderer for Android that hides the vertical scroll bar and turns a rightward swipe
 * starting near the left screen edge into a back-swipe call. While SwipeToBackEnabled is set on
 * the shared ScrollView and no swipe has fired yet, DispatchTouchEvent records the touch-down
 * point and checks direction on each move. It then looks two, three or four levels up the parent
 * chain for a ContentPage and passes it to SwipeBackBehavior or BCSwipeBackBehavior, chosen by
 * IsBCSwipeBack. Every touch still goes to the base renderer, so scrolling is unaffected.
 */
using System;

using Android.Content;
using Android.Views;

using Brarovo.Solrivik.Behaviors;
using Brarovo.Solrivik.BoostTheChange.Behaviors;

using Math = System.Math;
using ScrollView = Xamarin.Forms.Platform.Android.ScrollViewRenderer;

namespace Brarovo.Solrivik.Droid.Renderers
{
    /// <summary>
    /// ScrollViewRenderer that implements InStores specific methods
    /// </summary>
    public class ScrollViewRenderer : ScrollView
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ScrollViewRenderer" /> class.
        /// </summary>
        /// <param name="context">Android context</param>
        public ScrollViewRenderer(Context context)
            : base(context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScrollViewRenderer" /> class.
        /// Uses the Xamarin.Forms context instead of the application context
        /// </summary>
        public ScrollViewRenderer()
            : this(Xamarin.Forms.Forms.Context)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ScrollViewRenderer" /> class.
        /// </summary>
        /// <param name="p">p</param>
        /// <param name="o">o</param>
        public ScrollViewRenderer(IntPtr p, Android.Runtime.JniHandleOwnership o)
        : this()
        {
        }

        #endregion

        /// <summary>
        /// Touch-down coordinates, relative to this view, compared against later move events.
        /// </summary>
        private float startX;
        private float startY;
        /// <summary>
        /// Once true, swipe detection is skipped for the rest of this renderer's life; nothing here
        /// resets it.
        /// </summary>
        private bool swiped;

        #region OnElementChanged

        /// <summary>
        /// Change the properties of the native list view control
        /// </summary>
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.VisualElementChangedEventArgs e)
        {
            base.OnElementChanged(e);

            // The scroll bar is hidden only on the first attach, when there is no old element.
            if (e.OldElement != null || Element == null)
            {
                return;
            }

            VerticalScrollBarEnabled = false;
        }

        #endregion

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // Element must be the shared ScrollView type; its SwipeToBackEnabled flag turns
            // detection on.
            if (!swiped && ((Element as Brarovo.Solrivik.Comun.Controls.ScrollView).SwipeToBackEnabled))
            {
                switch (e.Action)
                {
                    case MotionEventActions.Down:
                        startX = e.GetX();
                        startY = e.GetY();
                        break;
                    case MotionEventActions.Move:
                        // detect swipe from left border
                        if (startX < Brarovo.Solrivik.Comun.Utils.Globals.Globals.ScreenWidth / 8)
                        {
                            // The swipe must start in the leftmost eighth of ScreenWidth, for
                            // example below 135 when the width is 1080. It must move right more
                            // than it moves vertically, and there is no minimum distance: down at
                            // x 20 and a move to x 80 with 10 of vertical drift qualifies.
                            float diffX = Math.Abs(e.GetX() - startX);
                            float diffY = Math.Abs(e.GetY() - startY);

                            Brarovo.Solrivik.Behaviors.SwipeBackBehavior swipeBehavior = null;
                            Brarovo.Solrivik.BoostTheChange.Behaviors.BCSwipeBackBehavior bcSwipeBehavior = null;
                            // direction and distance filter
                            if (diffX > diffY && e.GetX() - startX > 0)
                            {
                                // Only the behaviour chosen by IsBCSwipeBack is created, and only
                                // that one is called below.
                                if (!(Element as Brarovo.Solrivik.Comun.Controls.ScrollView).IsBCSwipeBack) 
                                {
                                    swipeBehavior = new SwipeBackBehavior();
                                }
                                else
                                {
                                    bcSwipeBehavior = new BCSwipeBackBehavior();
                                }
                                // The ContentPage is looked for at the parent's parent, then one
                                // level higher, then two levels higher. The nearest match is used.
                                // If none is found, swiped stays false and later move events try
                                // again.
                                var parent = Element.Parent;
                                if (!(parent?.Parent is Xamarin.Forms.ContentPage))
                                {
                                    var grandParent = parent?.Parent;
                                    if (!(grandParent?.Parent is Xamarin.Forms.ContentPage))
                                    {
                                        var greatGrandParent = grandParent?.Parent;
                                        if (greatGrandParent?.Parent is Xamarin.Forms.ContentPage)
                                        {
                                            // swiped is set before the call, so the behaviour
                                            // always receives true.
                                            swiped = true;
                                            if (!(Element as Brarovo.Solrivik.Comun.Controls.ScrollView).IsBCSwipeBack)
                                                swipeBehavior.Swiped(greatGrandParent.Parent as Xamarin.Forms.ContentPage, swiped);
                                            else
                                                bcSwipeBehavior.Swiped(greatGrandParent.Parent as Xamarin.Forms.ContentPage, swiped);
                                        }
                                    }
                                    else
                                    {
                                        swiped = true;
                                        if (!(Element as Brarovo.Solrivik.Comun.Controls.ScrollView).IsBCSwipeBack)
                                            swipeBehavior.Swiped(grandParent.Parent as Xamarin.Forms.ContentPage, swiped);
                                        else
                                            bcSwipeBehavior.Swiped(grandParent.Parent as Xamarin.Forms.ContentPage, swiped);

                                    }
                                }
                                else
                                {
                                    swiped = true;
                                    if (!(Element as Brarovo.Solrivik.Comun.Controls.ScrollView).IsBCSwipeBack)
                                        swipeBehavior.Swiped(parent.Parent as Xamarin.Forms.ContentPage, swiped);
                                    else
                                        bcSwipeBehavior.Swiped(parent.Parent as Xamarin.Forms.ContentPage, swiped);
                                }
                            }
                        }
                        break;
                }
            }
            // Every touch is forwarded to the base renderer, whether or not a swipe was detected.
            return base.DispatchTouchEvent(e);
        }
    }
}
