/*
 * Android renderer for InetStrikethroughLabel that runs the standard label rendering, then draws
 * the native TextView's text struck through.
 */
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Brarovo.Solrivik.App.Droid;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer (typeof(InetStrikethroughLabel), typeof(StrikethroughLabelRenderer))]
namespace Brarovo.Solrivik.App.Droid
{
    public class StrikethroughLabelRenderer:LabelRenderer
    {
        public StrikethroughLabelRenderer(Context context):base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);
            var strikeThrough = (TextView) Control;
            // Assigning instead of combining leaves strike-through as the only paint flag on the
            // control.
            strikeThrough.PaintFlags = PaintFlags.StrikeThruText;
        }

    }
}
