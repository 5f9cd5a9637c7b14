/*
 * Contract that returns a Xamarin.Forms view's position or centre as a System.Drawing PointF and
 * tests whether it sits at the origin.
 */
using System.Drawing;
using Xamarin.Forms;


namespace Brarovo.Solrivik.Comun.Services
{
    public interface IViewCoordinatesService
    {
        PointF GetCoordinates(VisualElement view);
        PointF GetCenterCoordinates(VisualElement view);
        bool IsViewAtZeroZeroCoordinates(VisualElement view);
    }
}
