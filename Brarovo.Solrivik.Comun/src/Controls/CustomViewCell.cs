/*
 * A view cell subclass adding nothing beyond its base constructor.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class CustomViewCell : ViewCell
    {
        public CustomViewCell() : base()
        { }
    }
}
