/*
 * Styles the shared TablonEntry on Android and recolors its border for validation. On attach, a
 * zero BorderWidth gives a transparent background; otherwise ChangeColor builds a rounded
 * GradientDrawable stroked in BorderColor, and the hint gains a marker when Validate is set. On
 * every property change, the stroke turns to the red resource when the entry was submitted,
 * requires validation and is blank, and to the silver resource otherwise.
 */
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
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class TablonEntryRenderer : EntryRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);
            TablonEntry entry = Element as TablonEntry;

            if (entry != null) 
            {
                ShapeDrawable sd = new ShapeDrawable(new RectShape());

                if (entry.BorderWidth == 0)
                {
                    sd.Paint.Alpha = 0;
                    sd.Paint.SetStyle(Paint.Style.Stroke);
                    Control.Background = sd;
                }
                else {
                    ChangeColor(entry.BorderColor);
                }
                // Entries with Validate set get PlaceholderEditor.VALIDATE_SYMBOL appended to
                // their placeholder text.
                Control.Hint = entry.Placeholder + (entry.Validate ? PlaceholderEditor.VALIDATE_SYMBOL : "");
                // Padding is cast to int without density conversion, so it is applied in raw
                // pixels.
                Control.SetPadding((int)entry.Padding.Left, (int)entry.Padding.Top, (int)entry.Padding.Right, (int)entry.Padding.Bottom);
            }         
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            TablonEntry entry = Element as TablonEntry;
            // A BorderColor change paints that color first, but the validation check below always
            // runs afterwards and replaces it with red or silver.
            if (e.PropertyName == Comun.Controls.TablonEntry.BorderColorProperty.PropertyName)
            {
                ChangeColor(entry.BorderColor);
            }
            if (entry.IsSummited && entry.Validate && string.IsNullOrWhiteSpace(entry.Text))
            {
                // Colors are looked up by key in the application resource dictionary, and the cast
                // requires each key to hold a Color.
                ChangeColor(((Xamarin.Forms.Color)Application.Current.Resources["ColorRedTablon"]));
            }
            else {
                ChangeColor(((Xamarin.Forms.Color)Application.Current.Resources["ColorSilverTablon"]));
            }
        }

        private void ChangeColor(Xamarin.Forms.Color color)
        {
            TablonEntry entry = Element as TablonEntry;
            // With BorderWidth 0 the background set on attach is kept. Otherwise the fill is
            // always the white resource, and the stroke width is passed as is, in pixels.
            if (entry.BorderWidth != 0)
            {
                GradientDrawable gradientDrawable = new GradientDrawable();
                gradientDrawable.SetColor(((Xamarin.Forms.Color)Application.Current.Resources["ColorWhiteTablon"]).ToAndroid());
                gradientDrawable.SetCornerRadius((float)entry.CornerRadius);
                gradientDrawable.SetStroke(entry.BorderWidth, color.ToAndroid());
                Control.Background = gradientDrawable;
            }
        }
    }
}
