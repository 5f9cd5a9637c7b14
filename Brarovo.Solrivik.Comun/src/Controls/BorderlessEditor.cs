using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Editor drawn without the platform's border.
    /// </summary>
    public class BorderlessEditor : Editor
    {
    }
}
