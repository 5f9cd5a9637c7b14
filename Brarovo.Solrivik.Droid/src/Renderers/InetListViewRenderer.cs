/*
 * Android list renderer for InetListView that removes the row selection highlight.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Droid.Renderers;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(InetListView), typeof(InetListViewRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    public class InetListViewRenderer : CustomListViewRenderer
    {
        /// <summary>
        /// Public constructor
        /// </summary>
        /// <param name="context"></param>
        public InetListViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);
            if (Control != null)
            {
                // An empty StateListDrawable has no states to draw, so pressed or selected rows
                // show no highlight; the check skips this while no native list exists.
                Control.Selector = new StateListDrawable();
            }
        }
    }
}
