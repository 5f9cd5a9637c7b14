/*
 * Converts the on-screen position of a Xamarin.Forms element's native Android view from physical
 * pixels to density-independent units. Both lookups return PointF.Empty on any exception.
 */
using System;
using System.Drawing;
using Android.Views;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Brarovo.Solrivik.Droid.Services
{
    public class ViewCoordinatesService : IViewCoordinatesService
    {
        public System.Drawing.PointF GetCoordinates(VisualElement element)
        {
            try
            {
                var renderer = Platform.GetRenderer(element);
                if (renderer == null)
                {
                    // An element without a native renderer yields Empty.
                    return System.Drawing.PointF.Empty;
                }

                var nativeView = renderer.View;

                int[] outputCoordinatesX = new int[2];
                var escalaPantalla = nativeView.Context.Resources.DisplayMetrics.Density;
                nativeView.GetLocationOnScreen(outputCoordinatesX);
                // Pixels are divided by density: a view at (300, 600) px with density 2.5 gives
                // (120, 240).
                return new PointF(outputCoordinatesX[0] / escalaPantalla, outputCoordinatesX[1] / escalaPantalla);
            }
            catch (Exception ex)
            {
                return PointF.Empty;
            }
        }

        public bool IsViewAtZeroZeroCoordinates(VisualElement view)
        {
            return false;
        }

        public System.Drawing.PointF GetCenterCoordinates(VisualElement element)
        {
            try
            {
                // A missing renderer throws on the next line and ends in the catch, which returns
                // Empty.
                var renderer = Platform.GetRenderer(element);

                var nativeView = renderer.View;

                int[] outputCoordinatesX = new int[2];
                var escalaPantalla = nativeView.Context.Resources.DisplayMetrics.Density;
                nativeView.GetLocationOnScreen(outputCoordinatesX);
                // Half the size is taken with integer division before scaling: at (300, 600) px, a
                // 200 by 100 px view with density 2 has its centre at (200, 325).
                return new PointF((outputCoordinatesX[0] + nativeView.Width / 2) / escalaPantalla,
                    (outputCoordinatesX[1] + nativeView.Height / 2) / escalaPantalla);
            }
            catch (Exception ex)
            {
                return PointF.Empty;
            }
        }
    }
}
