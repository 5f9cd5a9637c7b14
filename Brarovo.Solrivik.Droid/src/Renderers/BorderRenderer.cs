/*
 * Paints Android backgrounds for the shared Border control. BorderRenderer calls UpdateBackground
 * when its element is attached and on every property change, and each call rebuilds the
 * ViewGroup's background and padding from the element. In full-border mode, a stroked rounded
 * GradientDrawable sits under an inset fill layer, and the padding adds the border width to the
 * element's padding. In bottom-only mode, two flat color layers leave a strip of border color
 * along the bottom. SetClipPath is an extension that clips a canvas to a rounded rectangle inside
 * the view's padding.
 */
using System.ComponentModel;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms.Platform.Android;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public static class BorderRendererVisual
    {

        /// <summary>
        /// Does nothing unless both the control and the native view exist. Nothing is cached, so
        /// every call allocates new drawables.
        /// </summary>
        public static void UpdateBackground(Border border, global::Android.Views.View view)
        {
            if (view != null && border != null)
            {

                var context = view.Context;

                bool onlyBottomBorder = border.OnlyBottomBorder;
                // BorderWidth is in device-independent units, and ToPixels scales it by screen
                // density before the result is truncated to int; for example, 2 at density 3 gives
                // 6 pixels.
                int borderSize = (int)context.ToPixels(border.BorderWidth);

                if (!onlyBottomBorder)
                {

                    GradientDrawable borderDrawable = null;
                    // A zero or negative width leaves borderDrawable null, so only the plain
                    // rounded fill is set below.
                    if (border != null && border.BorderWidth > 0)
                    {
                        borderDrawable = new GradientDrawable();
                        borderDrawable.SetColor(border.BackgroundColor.ToAndroid());
                        borderDrawable.SetStroke(borderSize, border.BorderColor.ToAndroid());
                        borderDrawable.SetCornerRadius((float)border.CornerRadius);
                    }

                    GradientDrawable backgroundDrawable = new GradientDrawable();
                    if (border != null)
                    {
                        backgroundDrawable.SetColor(border.BackgroundColor.ToAndroid());
                        backgroundDrawable.SetCornerRadius((float)border.CornerRadius);

                        if (borderDrawable == null)
                        {
                            view.SetBackground(backgroundDrawable);
                        }
                        else
                        {
                            // Layer 0 is the stroked shape and layer 1 the fill. Insetting the
                            // fill by the border thickness on every side leaves the stroke visible
                            // around it.
                            LayerDrawable rippleLayer = new LayerDrawable(new Drawable[] { borderDrawable, backgroundDrawable });
                            rippleLayer.SetLayerInset(1, borderSize, borderSize, borderSize, borderSize);
                            view.SetBackground(rippleLayer);
                        }

                        // Padding pushes children inside the border. Each side is BorderWidth plus
                        // that side's Padding, converted to pixels; for example, width 1 and left
                        // padding 4 at density 2 give 10 pixels.
                        view.SetPadding((int)context.ToPixels(border.BorderWidth + border.Padding.Left), (int)context.ToPixels(border.BorderWidth + border.Padding.Top), (int)context.ToPixels(border.BorderWidth + border.Padding.Right), (int)context.ToPixels(border.BorderWidth + border.Padding.Bottom));
                        return;
                    }
                }
                else {
                    
                    ColorDrawable colorbottom = new ColorDrawable(border.BorderColor.ToAndroid());
                    // The top layer takes its color from the app theme, black for dark and white
                    // otherwise, not from the element's BackgroundColor.
                    ColorDrawable colortop = new ColorDrawable(Application.Current.RequestedTheme == OSAppTheme.Dark? Xamarin.Forms.Color.Black.ToAndroid(): Xamarin.Forms.Color.White.ToAndroid());
                    Drawable[] layers = new Drawable[] { colorbottom, colortop };
                    LayerDrawable ld = new LayerDrawable(layers);
                    // Only the bottom of the top layer is inset, so a strip borderSize pixels high
                    // of the border color shows at the bottom. Padding is not touched in this
                    // branch.
                    ld.SetLayerInset(1, 0, 0, 0, borderSize);
                    view.SetBackground(ld);
                }

            }
        }

        /// <summary>
        /// Returns the largest of the four sides, used as a single inset when shrinking the clip
        /// corner radius.
        /// </summary>
        private static double ThickestSide(this Thickness t)
        {
            return new[] { t.Left, t.Top, t.Right, t.Bottom }.Max();
        }

        public static void SetClipPath(this BorderRenderer br, global::Android.Graphics.Canvas canvas)
        {

            var path = new global::Android.Graphics.Path();

            if (br != null)
            {

                // The clip corners are CornerRadius minus the widest padding side in pixels, and
                // the same value serves as both x and y radius; for example, radius 20 with widest
                // padding 4 at density 2 gives 12.
                var cornerRadius = (float)br.Element.CornerRadius - (float)br.Context.ToPixels((float)br.Element.Padding.ThickestSide());
                var borderCornerRadius = (float)br.Element.CornerRadius - (float)br.Context.ToPixels((float)br.Element.Padding.ThickestSide());

                var width = br.Width;
                var height = br.Height;


                // The rectangle spans the view's size minus the native padding that
                // UpdateBackground set.
                path.AddRoundRect(new RectF(br.ViewGroup.PaddingLeft, br.ViewGroup.PaddingTop, width - br.ViewGroup.PaddingRight, height - br.ViewGroup.PaddingBottom), cornerRadius, borderCornerRadius, global::Android.Graphics.Path.Direction.Cw);

            }

            // With a null renderer the path stays empty, so clipping to it leaves no drawable
            // area.
            if (canvas != null)
            {
                canvas.ClipPath(path);

            }



        }


    }

    /// <summary>
    /// Native renderer for Border that lets BorderRendererVisual rebuild background and padding on
    /// attach and on every property change.
    /// </summary>
    public class BorderRenderer : VisualElementRenderer<Border>
    {

        public BorderRenderer(Context context) : base(context)
        {
        }




        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            BorderRendererVisual.UpdateBackground(Element, ViewGroup);


        }

        protected override void OnElementChanged(ElementChangedEventArgs<Border> e)
        {
            base.OnElementChanged(e);
            BorderRendererVisual.UpdateBackground(Element, ViewGroup);
           
        }

        protected override void DispatchDraw(global::Android.Graphics.Canvas canvas)
        {
            base.DispatchDraw(canvas);
        }
        
    }
}
