/*
 * Renders the shared TablonEditor on Android without the native EditText underline. When the
 * element is attached, the default background is replaced by a fully transparent stroked
 * rectangle, and the element's Padding is copied to the native view. Plain Editor elements keep
 * the stock look.
 */
namespace Brarovo.Solrivik.Droid.Renderers
{
    using System.ComponentModel;
    using Android.Content;
    using Android.Content.Res;
    using Android.Graphics;
    using Android.Graphics.Drawables;
    using Android.Graphics.Drawables.Shapes;
    using Android.Runtime;
    using Android.Text;
    using Android.Util;
    using Android.Views;
    using Android.Views.InputMethods;
    using Android.Widget;
    using Comun.Controls;
    using Brarovo.Solrivik.Comun.Controls;
    using Xamarin.Forms;
    using Xamarin.Forms.Platform.Android;

    public class TablonEditorRenderer : EditorRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Editor> e)
        {
            base.OnElementChanged(e);
            TablonEditor editor = Element as TablonEditor;

            if (editor != null) 
            {
                ShapeDrawable sd = new ShapeDrawable(new RectShape());
                sd.Paint.Alpha = 0;
                sd.Paint.SetStyle(Paint.Style.Stroke);
                Control.Background = sd;
                // Padding values are cast straight to int with no density conversion, so they act
                // as raw pixels.
                Control.SetPadding((int)editor.Padding.Left, (int)editor.Padding.Top, (int)editor.Padding.Right, (int)editor.Padding.Bottom);
            }         
        }
    }
}
