/*
 * Android editor renderer that shows a placeholder as the native hint and draws a configurable
 * border. On attach, the hint gets VALIDATE_SYMBOL appended when Validate is set and the padding
 * is copied over. The background becomes an invisible rectangle for BorderWidth 0, or otherwise a
 * rounded, white-filled GradientDrawable stroked in BorderColor. Later property changes refresh
 * the hint and border, and every change ends by choosing a red or silver stroke from the
 * validation state.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Android.Runtime;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Color = Xamarin.Forms.Color;

[assembly: ExportRenderer(typeof(PlaceholderEditor), typeof(PlaceholderEditorRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    /// <summary>
    /// Placeholder Editor Renderer
    /// </summary>
    public class PlaceholderEditorRenderer : EditorRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
            base.OnElementChanged(e);
            if (e != null && e.NewElement != null)
            {
                if (e.NewElement is PlaceholderEditor placeholderEditor)
                {
                    // For example, Placeholder "Name" with Validate true gives "Name" followed by
                    // VALIDATE_SYMBOL; with Validate false the hint is the bare placeholder.
                    Control.Hint = placeholderEditor.Placeholder + (placeholderEditor.Validate ? PlaceholderEditor.VALIDATE_SYMBOL : "");
                }
                if (!(Element as PlaceholderEditor).BorderIsVisible)
                {
                    Control.Background = null;
                }
            }

            if (Element is PlaceholderEditor placeholder)
            {
                var drawable = new ShapeDrawable(new RectShape());

                if (placeholder.BorderWidth == 0)
                {
                    // Alpha 0 makes the stroke invisible, so a zero-width border shows nothing.
                    drawable.Paint.Alpha = 0;
                    drawable.Paint.SetStyle(Paint.Style.Stroke);
                    Control.Background = drawable;
                }
                else
                {
                    ChangeColor(placeholder.BorderColor);
                }

                // Padding values are truncated to ints and applied as pixels.
                Control.SetPadding((int)placeholder.Padding.Left, (int)placeholder.Padding.Top, (int)placeholder.Padding.Right, (int)placeholder.Padding.Bottom);
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            PlaceholderEditor placeholderEditor = Element as PlaceholderEditor;
            if (e != null && e.PropertyName == Editor.PlaceholderProperty.PropertyName)
            {
                var _element = Element as PlaceholderEditor;
                Control.Hint = _element.Placeholder + (_element.Validate ? PlaceholderEditor.VALIDATE_SYMBOL : "");
            }

            if (e != null && e.PropertyName == TablonEntry.BorderColorProperty.PropertyName)
            {
                ChangeColor(placeholderEditor.BorderColor);
            }

            // Runs on every property change, after the BorderColor branch above, so its red or
            // silver stroke is what remains: red only when submitted, validating and the text is
            // null, empty or whitespace.
            if (placeholderEditor.IsSummited == true && placeholderEditor.Validate == true && string.IsNullOrWhiteSpace(placeholderEditor.Text) == true)
            {
                ChangeColor((Color)Xamarin.Forms.Application.Current.Resources["ColorRedTablon"]);
                return;
            }
            ChangeColor((Color)Xamarin.Forms.Application.Current.Resources["ColorSilverTablon"]);
        }

        private void ChangeColor(Color color)
        {
            var placeholderEditor = Element as PlaceholderEditor;

            // A zero BorderWidth leaves the current background in place; otherwise a new drawable
            // is built on each call, with stroke width BorderWidth in pixels and colors read by
            // key from Application.Current.Resources.
            if (placeholderEditor.BorderWidth != 0)
            {
                GradientDrawable gd = new GradientDrawable();
                gd.SetColor(((Color)Xamarin.Forms.Application.Current.Resources["ColorWhiteTablon"]).ToAndroid());
                gd.SetCornerRadius((float)placeholderEditor.CornerRadius);
                gd.SetStroke(placeholderEditor.BorderWidth, color.ToAndroid());
                Control.Background = gd;
            }
        }
    }
}
