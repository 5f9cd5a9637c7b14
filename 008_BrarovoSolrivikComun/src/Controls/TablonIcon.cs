using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// An Image with no additions, kept as its own type for styling.
    /// </summary>
    public class TablonIcon : Image
    {
        public TablonIcon()
        {
        }
    }
}
