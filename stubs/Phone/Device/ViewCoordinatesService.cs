// Stand-in for the Android head's Services/ViewCoordinatesService.cs: where a view stands on the screen, in
// device-independent units, from the laid-out bounds of the view and its parents.
using System.Drawing;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Solrivik.Phone.Droid
{
    public class ViewCoordinatesService : IViewCoordinatesService
    {
        public PointF GetCoordinates(VisualElement view)
        {
            double x = 0, y = 0;
            for (Element element = view; element is VisualElement visual; element = element.Parent)
            {
                x += visual.X + visual.TranslationX;
                y += visual.Y + visual.TranslationY;
                if (element is ScrollView scroll && element != view)
                {
                    x -= scroll.ScrollX;
                    y -= scroll.ScrollY;
                }
            }
            return new PointF((float)x, (float)y);
        }

        public PointF GetCenterCoordinates(VisualElement view)
        {
            var corner = GetCoordinates(view);
            return new PointF(corner.X + (float)view.Width / 2, corner.Y + (float)view.Height / 2);
        }

        public bool IsViewAtZeroZeroCoordinates(VisualElement view) => false;
    }
}
