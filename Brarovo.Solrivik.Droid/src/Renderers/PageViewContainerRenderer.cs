/*
 * Embeds a full Xamarin.Forms Page inside a PageViewContainer by using that page's Android
 * renderer view as this renderer's native control. ChangePage runs when the element changes and
 * whenever its Content property changes: it parents the page, finds or creates its renderer and
 * swaps in its view, or shows a plain view when there is no page. OnLayout then sizes both the
 * Forms page and the native view to the container's bounds.
 */
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Extensions;
using Brarovo.Solrivik.Comun.Views;
using Brarovo.Solrivik.Droid.Extensions;
using Brarovo.Solrivik.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;

[assembly: ExportRenderer(typeof(PageViewContainer), typeof(PageViewContainerRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    public class PageViewContainerRenderer : ViewRenderer<PageViewContainer, View>
    {
        private Xamarin.Forms.Page _currentPage;
        /// <summary>
        /// Set when a new page is swapped in so the next OnLayout lays it out even if the
        /// container's bounds did not change.
        /// </summary>
        private bool _contentNeedsLayout;

        public PageViewContainerRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<PageViewContainer> e)
        {
            base.OnElementChanged(e);

            if (e?.NewElement != null)
            {
                ChangePage(e.NewElement.Content);
            }
            else
            {
                ChangePage(null);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e?.PropertyName == "Content")
            {
                ChangePage(Element.Content);
            }
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);

            if (changed || _contentNeedsLayout)
            {
                if (Control == null)
                    return;

                // The Forms page is laid out in Forms units at the element's size, then the native
                // view is measured exactly to the pixel size, e.g. l=0, r=1080 gives a width spec
                // of exactly 1080, and placed at 0,0 relative to this view.
                if (_currentPage != null)
                    _currentPage.Layout(new Rectangle(0, 0, Element.Width, Element.Height));

                var msw = MeasureSpec.MakeMeasureSpec(r - l, MeasureSpecMode.Exactly);
                var msh = MeasureSpec.MakeMeasureSpec(b - t, MeasureSpecMode.Exactly);

                Control.Measure(msw, msh);
                Control.Layout(0, 0, r - l, b - t);
                _contentNeedsLayout = false;
            }
        }

        private void ChangePage(Xamarin.Forms.Page page)
        {
            if (page != null)
            {
                var rootPage = Element.GetParentPage();
                page.Parent = rootPage;

                var renderer = Platform.GetRenderer(page);
                // A page shown for the first time has no renderer yet; one is created with this
                // context, attached to the page and read back.
                if (renderer == null)
                {
                    renderer = Platform.CreateRendererWithContext(page, Context);
                    page.SetRenderer(renderer);
                    renderer = Platform.GetRenderer(page);
                }

                _contentNeedsLayout = true;

                SetNativeControl(renderer.View);

                Invalidate();
                _currentPage = page;
            }
            else
            {
                _currentPage = null;
            }

            if (_currentPage == null)
            {
                // Also reached when the element is detached and Element is null, so the
                // placeholder then keeps its default background.
                var view = new View(Context);
                if (Element != null)
                    view.SetBackgroundColor(Element.BackgroundColor.ToAndroid());
                SetNativeControl(view);
            }
        }
    }
}
