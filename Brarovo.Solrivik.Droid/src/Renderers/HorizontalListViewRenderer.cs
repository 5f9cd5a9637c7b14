/*
 * Shows the HorizontalListView control on Android as a RecyclerView that scrolls sideways.
 * OnElementChanged creates the RecyclerView only when no native control exists yet. It then gives
 * it a RecycleViewAdapter built from the current element. OnElementPropertyChanged replaces that
 * adapter whenever ItemsSource changes, because each adapter holds its own copy of the items.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms.Platform.Android;
using Rectangle = Xamarin.Forms.Rectangle;
using Shapes = Xamarin.Forms.Shapes;
using Specific = Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using TextView = Android.Widget.TextView;
using ViewGroup = Android.Views.ViewGroup;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class HorizontalListViewRenderer : ViewRenderer<HorizontalListView, RecyclerView>
    {
        public HorizontalListViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A new adapter is built for each ItemsSource change, and the base method is not
            // called for any property.
            if (e != null && e.PropertyName == "ItemsSource")
            {
                // The adapter copies ItemsSource only in its constructor, so the new source needs
                // a new adapter.
                RecycleViewAdapter adapter = new RecycleViewAdapter(Element, Control, Context);
                Control.SetAdapter(adapter);
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<HorizontalListView> e)
        {
            base.OnElementChanged(e);

            if (e != null)
            {
                if (e.NewElement != null)
                {
                    // A later element swap reuses the existing RecyclerView and layout manager,
                    // and only its adapter is replaced.
                    if (Control == null)
                    {
                        var rv = new RecyclerView(Context);
                        // Horizontal, not reversed, so items run left to right.
                        rv.SetLayoutManager(new LinearLayoutManager(Context, LinearLayoutManager.Horizontal, false));
                        SetNativeControl(rv);
                    }
                    // This runs for every new element, so the adapter reads that element's
                    // ItemsSource, ItemTemplate and item size.
                    Control.SetAdapter(new RecycleViewAdapter(Element, Control, Context));
                }
            }
        }
    }
}
