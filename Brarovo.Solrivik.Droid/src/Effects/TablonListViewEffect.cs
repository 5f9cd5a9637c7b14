/*
 * Gives a TablonListView's native control a rounded, bordered background, which is rebuilt at
 * attach and whenever CornerRadius or BorderWidth changes. A border width of zero yields a fully
 * transparent rectangle instead.
 */
using System.ComponentModel;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Application = Xamarin.Forms.Application;
using Color = Xamarin.Forms.Color;

namespace Brarovo.Solrivik.Droid.Effects
{
    public class TablonListViewEffect : PlatformEffect
    {        
        protected override void OnAttached()
        {
            UpdateProperties(Element as TablonListView);
        }

        protected override void OnDetached()
        {
        }

        protected override void OnElementPropertyChanged(PropertyChangedEventArgs args)
        {
            base.OnElementPropertyChanged(args);
            if (args != null)
            {
                if(args.PropertyName == TablonListView.CornerRadiusProperty.PropertyName || 
                   args.PropertyName == TablonListView.BorderWidthProperty.PropertyName)
                {
                    UpdateProperties(Element as TablonListView);
                }
            }
        }

        void UpdateProperties(TablonListView tablonListView)
        {
            if (tablonListView == null)
                return;

            // Alpha 0 on the stroke paint makes the rectangle invisible, while still replacing
            // whatever background the control had.
            if (tablonListView.BorderWidth == 0)
            {
                ShapeDrawable shapeDrawable = new ShapeDrawable(new RectShape());
                shapeDrawable.Paint.Alpha = 0;
                shapeDrawable.Paint.SetStyle(Android.Graphics.Paint.Style.Stroke);
                Control.Background = shapeDrawable;
            }
            else
            {
                var drawableColor = new GradientDrawable();
                // The fill and stroke colors come from the ColorWhiteTablon and
                // ColorMediumGrayTablon application resources, which must exist and hold Colors,
                // and they are read only when the properties above change. BorderWidth is used
                // directly as the stroke width in pixels, so 2 draws a 2 px border.
                drawableColor.SetColor(((Color)Application.Current.Resources["ColorWhiteTablon"]).ToAndroid());
                drawableColor.SetCornerRadius((float)tablonListView.CornerRadius);
                drawableColor.SetStroke(tablonListView.BorderWidth, ((Color)Application.Current.Resources["ColorMediumGrayTablon"]).ToAndroid());
                Control.Background = drawableColor;
            }
        }
    }
}
