/*
 * Renders FlowListView on Android and adds two touch behaviors. When the element's
 * DisableParentInteractionOnAndroid flag is set, a DisableParentInteractionHelper tracks scroll
 * state and pull-to-refresh gestures. While the list moves, it asks the nearest real ancestor,
 * such as a PanCardView CardsViewRenderer, to stop intercepting touches. When SwipeToBackEnabled
 * is set, a rightward drag that starts near the left screen edge triggers a swipe-back behavior on
 * the enclosing ContentPage. Scroll events reach the helper through handlers that OnElementChanged
 * wires up and that are removed again on element change and on disposal.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.SwipeRefreshLayout.Widget;
using Brarovo.Solrivik.BoostTheChange.Behaviors;
using Brarovo.Solrivik.Behaviors;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Droid.Renderers;
using PanCardView.Droid;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(FlowListView), typeof(CustomListViewRenderer))]

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class CustomListViewRenderer : ListViewRenderer
    {
        // Set to true to disable interactions with parent controls, like a PanCardView, when scroll occurs in the ListView
        private bool DisableParentInteraction => (Element as FlowListView)?.DisableParentInteractionOnAndroid == true;

        /// <summary>
        /// Exists only when the flag was true at attach time; every forwarding method does nothing
        /// while it is null.
        /// </summary>
        private DisableParentInteractionHelper disableParentHelper;
        /// <summary>
        /// Kept only when parent interaction is disabled, so that the helper can ask the refresh
        /// layout whether it claims a touch.
        /// </summary>
        private SwipeRefreshLayout refreshLayout;

        /// <summary>
        /// Coordinates of the last Down event, used as the origin for measuring a swipe-back drag.
        /// </summary>
        private float startX;
        private float startY;
        /// <summary>
        /// Becomes true once a swipe-back fires; from then on DispatchTouchEvent skips detection,
        /// so one drag triggers at most one navigation.
        /// </summary>
        private bool swiped;

        /// <summary>
        /// Parameterless constructor, used by the subclass constructor that is created from a
        /// native handle.
        /// </summary>
        public CustomListViewRenderer()
        {

        }

        public CustomListViewRenderer(Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);

            if (e != null)
            {
                // Handlers are detached from the old element before they are attached again, so a
                // reused native control never fires them twice.
                if (e.OldElement != null && Control != null)
                {
                    Control.ScrollStateChanged -= OnScrollStateChanged;
                    Control.Scroll -= OnScrollChange;

                    disableParentHelper = null;
                }

                if (e.NewElement != null && Control != null)
                {
                    Control.ScrollStateChanged += OnScrollStateChanged;
                    Control.Scroll += OnScrollChange;

                    // The flag is read only here; changing it later neither creates nor drops the
                    // helper.
                    if (DisableParentInteraction)
                    {
                        disableParentHelper = new DisableParentInteractionHelper();
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Unhooks the scroll handlers and drops the helper references before the base class
            // releases the native control.
            if (Control != null)
            {
                Control.ScrollStateChanged -= OnScrollStateChanged;
                Control.Scroll -= OnScrollChange;
            }

            refreshLayout = null;
            disableParentHelper = null;

            base.Dispose(disposing);
        }

        protected override SwipeRefreshLayout CreateNativePullToRefresh(Context context)
        {
            // Both branches create the same layout; only this one keeps a reference for touch
            // interception.
            if (DisableParentInteraction)
            {
                refreshLayout = base.CreateNativePullToRefresh(context);

                return refreshLayout;
            }

            return base.CreateNativePullToRefresh(context);
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            // Lets the helper react first, but always returns the list's own interception result
            // unchanged.
            disableParentHelper?.OnListViewInterceptTouchEvent(ev, Control, refreshLayout);

            return base.OnInterceptTouchEvent(ev);
        }

        protected virtual void OnScrollStateChanged(object sender, AbsListView.ScrollStateChangedEventArgs e)
        {
            disableParentHelper?.OnListViewScrollStateChanged(Control, e);
        }

        protected virtual void OnScrollChange(object sender, AbsListView.ScrollEventArgs e)
        {
            disableParentHelper?.OnListViewScrollChange(Control);
        }

        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // Detection runs only for a FlowListView with SwipeToBackEnabled, and only until the
            // first swipe-back has fired.
            if(!swiped && Element is FlowListView && (Element as FlowListView).SwipeToBackEnabled)
            { 
                switch (e.Action)
                {
                    case MotionEventActions.Down:
                        // XY del primer toque de la pantalla
                        startX = e.GetX();
                        startY = e.GetY();
                        break;

                    // A drag counts when it starts in the leftmost eighth of the screen, e.g.
                    // startX below 135 on a screen 1080 wide. Each Move event is tested again
                    // against the Down origin until one qualifies.
                    case MotionEventActions.Move:
                            // Comprobamos que hemos empezado deslizar en el borde izquierdo de la pantalla
                            if (startX < Globals.ScreenWidth/8)
                            {
                                // Calculamos las diferencias para comprobar que el recorrido es
                                // más horizontal que vertical y que efectivamente es de izquierda a derecha
                                var difHorizontal = Math.Abs(e.GetX() - startX);
                                var difVertical = Math.Abs(e.GetY() - startY);

                                SwipeBackBehavior swipeBack = null;
                                BCSwipeBackBehavior bcSwipeBack = null;

                                if (difHorizontal > difVertical && e.GetX() - startX > 0)
                                {
                                    // IsBCSwipeBack picks which of the two behaviors handles the
                                    // navigation; only the chosen one is created.
                                    if (!(Element as FlowListView).IsBCSwipeBack)
                                        swipeBack = new SwipeBackBehavior();
                                    else
                                        bcSwipeBack = new BCSwipeBackBehavior();

                                    // Walks up from the list's parent, looking for a ContentPage
                                    // one or two levels higher, and marks the swipe as done only
                                    // when a page is found.
                                    var floatingPage = Element as FlowListView;
                                    Element page = floatingPage.Parent;
                                    if (page.Parent is ContentPage)
                                    {
                                        swiped = true;
                                        if (!(Element as FlowListView).IsBCSwipeBack)
                                            swipeBack.Swiped(page.Parent as ContentPage, true);
                                        else
                                            bcSwipeBack.Swiped(page.Parent as ContentPage, true);
                                    }
                                    else if (page.Parent.Parent is ContentPage)
                                    {
                                        swiped = true;
                                        if (!(Element as FlowListView).IsBCSwipeBack)
                                            swipeBack.Swiped(page.Parent.Parent as ContentPage, true);
                                        else
                                            bcSwipeBack.Swiped(page.Parent.Parent as ContentPage, true);

                                    }
                                    else
                                    {
                                        var parentPage = page.Parent;
                                        if (parentPage.Parent is ContentPage)
                                        {
                                            swiped = true;
                                            if (!(Element as FlowListView).IsBCSwipeBack)
                                                swipeBack.Swiped(parentPage.Parent as ContentPage, true);
                                            else
                                                bcSwipeBack.Swiped(parentPage.Parent as ContentPage, true);

                                        }
                                    }
                                }
                            }
                        break;
                }
            }
            
            return base.DispatchTouchEvent(e);
        }
    }

    /// <summary>
    /// Keeps the scroll state that the list reports and turns it into
    /// RequestDisallowInterceptTouchEvent calls on the first ancestor that is neither a list
    /// renderer nor a refresh layout.
    /// </summary>
    internal class DisableParentInteractionHelper
    {
        private ScrollState scrollState;

        public void OnListViewInterceptTouchEvent(MotionEvent ev, Android.Widget.ListView listView, SwipeRefreshLayout swipeRefreshLayout)
        {
            // Only Down and Move are checked. If the refresh layout would claim the gesture, the
            // ancestor is told not to take it, so the pull-to-refresh can complete.
            if (ev.Action == MotionEventActions.Down || ev.Action == MotionEventActions.Move)
            {
                if (swipeRefreshLayout != null && listView != null)
                {
                    var swipeRefreshTouchHandled = swipeRefreshLayout.OnInterceptTouchEvent(ev);
                    if (swipeRefreshTouchHandled)
                    {
                        var scrollViewParent = GetFirstParent(listView);
                        scrollViewParent?.RequestDisallowInterceptTouchEvent(true);
                    }
                }
            }
        }

        public void OnListViewScrollChange(Android.Widget.ListView listView)
        {
            if (listView == null)
            {
                return;
            }

            // Any state other than Idle, such as a touch scroll or a fling, blocks the parent;
            // Idle releases it again.
            var shouldDisableInteraction = scrollState != ScrollState.Idle;

            var parent = GetFirstParent(listView);
            parent?.RequestDisallowInterceptTouchEvent(shouldDisableInteraction);

            // A PanCardView parent also throttles its own pan handling for the same period.
            if (parent is CardsViewRenderer carViewRenderer && carViewRenderer.Element != null)
            {
                carViewRenderer.Element.ShouldThrottlePanInteraction = shouldDisableInteraction;
            }
        }

        public void OnListViewScrollStateChanged(Android.Widget.ListView listView, AbsListView.ScrollStateChangedEventArgs e) 
        {
            // Stored before the null check, so later scroll callbacks use the newest state even
            // when no list is passed.
            scrollState = e.ScrollState;

            if (listView == null)
            {
                return;
            }

            var shouldDisableInteraction = scrollState != ScrollState.Idle;

            var parent = GetFirstParent(listView);
            parent?.RequestDisallowInterceptTouchEvent(shouldDisableInteraction);

            if (parent is CardsViewRenderer carViewRenderer && carViewRenderer.Element != null)
            {
                carViewRenderer.Element.ShouldThrottlePanInteraction = shouldDisableInteraction;
            }
        }

        /// <summary>
        /// Recursively skips ListViewRenderer and SwipeRefreshLayout wrappers. For example, list,
        /// then refresh layout, then list renderer, then card view returns the card view. The
        /// result is null when the top of the tree is reached.
        /// </summary>
        private IViewParent GetFirstParent(IViewParent view)
        {
            if (view.Parent is ListViewRenderer ||
                view.Parent is SwipeRefreshLayout
                )
            {
                return GetFirstParent(view.Parent);
            }

            return view.Parent;
        }
    }
}
