/*
 * Removes the native frame of WeShareEditor controls by replacing their background with an
 * invisible stroked rectangle. It also copies the element's Padding to the native view.
 */
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Xamarin.Forms.Platform.Android;
using Brarovo.Solrivik.Comun.Controls;

namespace Brarovo.Solrivik.Droid.Renderers
{
    /// <summary>
    /// Una extensión del Renderer de Editor para implementar Border
    /// </summary>
    public class WeShareEditorRenderer : EditorRenderer
    {
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Editor> e)
        {
            base.OnElementChanged(e);
            WeShareEditor editor = Element as WeShareEditor;
            if (editor != null)
            {
                ShapeDrawable drawable = new ShapeDrawable(new RectShape());
                // With alpha 0 the stroke draws nothing, so the replaced background hides the
                // default underline without adding a frame.
                drawable.Paint.Alpha = 0;
                drawable.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
                Control.Background = drawable;
                // Padding is truncated to int and passed as pixels; for example, a Left of 10.7
                // becomes 10.
                Control.SetPadding((int)editor.Padding.Left, (int)editor.Padding.Top, (int)editor.Padding.Right, (int)editor.Padding.Bottom);
            }
        }
    }
}
