using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// An Image with no additions, kept as its own type so WeShare's styles can target it.
    /// </summary>
    public class WeShareIcon : Image
    {
    }
}
