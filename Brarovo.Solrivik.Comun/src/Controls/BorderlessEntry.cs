using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Entry drawn without the platform's border; the base for the app's custom entries.
    /// </summary>
    public class BorderlessEntry : Entry
    {
    }
}
