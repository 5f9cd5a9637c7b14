/*
 * Renders the article-detail list on Android and turns native scroll callbacks into updates on the
 * shared control. On attach, the control's ScrollToTopRendererAction is pointed at a native jump
 * to row 0, and it is cleared again on dispose. Each scroll after the first sends a
 * MessagingCenter notice and sets HeaderVisible. It also reports whether the first two rows have
 * been scrolled past. While row 0 is still on screen, it passes the scroll distance in
 * density-independent units to LinkAction.
 */
using Android.Content;
using Android.Widget;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Droid.Renderers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ArticleDetailFlowListView), typeof(ArticleDetailFlowListViewRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    public class ArticleDetailFlowListViewRenderer : CustomListViewRenderer
    {
        /// <summary>
        /// Height in pixels assumed for the second visible row until one has been measured; after
        /// that it holds the last measured height of that row.
        /// </summary>
        private int adjustmentOffset = 252;
        /// <summary>
        /// Largest native list height seen so far; it only grows, so a shrinking list keeps the
        /// earlier maximum in the threshold test.
        /// </summary>
        private int listViewHeight = 0;
        /// <summary>
        /// The first scroll callback of each renderer instance is swallowed, so none of the notices
        /// below fire for it.
        /// </summary>
        private bool firstScroll = true;
        private ArticleDetailFlowListView element = null;

        /// <summary>
        /// Property to have accessible the ArtticleDetail FlowListView
        /// </summary>
        private ArticleDetailFlowListView ArticleDetailFlowListView
        {
            get
            {
                return Element as ArticleDetailFlowListView;
            }
        }

        /// <summary>
        /// Property to have accessible the ArtticleDetail FlowListView Native List View
        /// </summary>
        private Android.Widget.ListView NativeListView
        {
            get
            {
                return Control;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context"></param>
        public ArticleDetailFlowListViewRenderer(Context context) : base(context) { }

        /// <summary>
        /// Override OnElementChanged
        /// </summary>
        /// <param name="e"></param>
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);

            if (e != null)
            {
                if (e.OldElement != null)
                {
                    UnSuscribeToEvents();
                }

                if (e.NewElement != null)
                {
                    // Attach to component mesages
                    SuscribeToEvents();
                    // Stays null when the new element is not an ArticleDetailFlowListView, which
                    // suppresses the scroll message below.
                    element = e.NewElement as ArticleDetailFlowListView;
                }
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Dettach to component mesages
            UnSuscribeToEvents();
        }

        /// <summary>
        /// SuscribeToEvents
        /// </summary>
        private void SuscribeToEvents()
        {
            ArticleDetailFlowListView.ScrollToTopRendererAction = ScrollToTop;
        }

        /// <summary>
        /// UnSuscribeToEvents
        /// </summary>
        private void UnSuscribeToEvents()
        {
            if (ArticleDetailFlowListView != null)
            {
                ArticleDetailFlowListView.ScrollToTopRendererAction = null;
            }
        }

        /// <summary>
        /// Call scroll to the first element
        /// </summary>
        private void ScrollToTop()
        {
            // Puts row 0 at the very top with no pixel offset; nothing happens while no native
            // control exists.
            NativeListView?.SetSelectionFromTop(0, 0);
        }

        /// <summary>
        /// Call this method OnScroll of the list
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected override void OnScrollChange(object sender, AbsListView.ScrollEventArgs e)
        {
            base.OnScrollChange(sender, e);

            if(firstScroll)
            {
                firstScroll = false;
                return;
            }

            if (NativeListView == null || ArticleDetailFlowListView == null)
            {
                return;
            }

            if (element != null)
            {
                // The sender is the element's hash code as a string, so a subscriber has to listen
                // with that same string sender type and message name.
                MessagingCenter.Send(element.GetHashCode().ToString(),
                "MESSAGING_CENTER_VIDEOGRID_SCROLLED", false);
            }

            var content = NativeListView.GetChildAt(0);
            // Top of the first visible child minus its top padding: 0 at rest and negative once it
            // moves up, e.g. Top -300 with padding 0 gives -300.
            int scroll = content == null ? 0 : content.Top - content.PaddingTop;
            int firstVisiblePosition = NativeListView.FirstVisiblePosition;
            var itemHeight = content?.Height ?? 0;

            ArticleDetailFlowListView.HeaderVisible = NativeListView.FirstVisiblePosition == 0;
            if (NativeListView.Height > listViewHeight)
            {
                // We control the max height to for the empty space
                listViewHeight = NativeListView.Height;
            }

            var nextChild = NativeListView.GetChildAt(1);
            var childContentViewHeight = nextChild == null ? adjustmentOffset : nextChild.Height;
            if (nextChild != null) adjustmentOffset = childContentViewHeight;

            var offset = false;
            // Example: scroll -400, max height 1500, first row 1600 and next row 252 give 400 +
            // 1500 = 1900 >= 1852, so offset is true.
            if (Math.Abs(scroll) + listViewHeight >= itemHeight + childContentViewHeight)
            {
                offset = true;
            }
            ArticleDetailFlowListView.invokeFirstItemVisibilityEvents(offset);

            if (firstVisiblePosition != 0)
            {
                return;
            }

            // Divides pixels by screen density, e.g. -300 px at density 3.0 gives -100, and
            // LinkAction then receives 100.
            float scrollPixels = scroll / this.Resources.DisplayMetrics.Density;

            ArticleDetailFlowListView?.LinkAction?.Invoke(-scrollPixels);
        }
    }
}
