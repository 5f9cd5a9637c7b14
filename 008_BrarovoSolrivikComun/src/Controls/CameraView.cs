using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// View showing the device camera's preview; the platform renderer draws it. Base of
    /// VideoRecorderView.
    /// </summary>
    public class CameraView : View
    {
    }
}
