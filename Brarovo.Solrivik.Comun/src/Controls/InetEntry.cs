using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// A entry with default settings for common fields on Inet app.
    /// </summary>
    /// <seealso cref="Xamarin.Forms.Entry" />
    public class InetEntry : Entry
    {
    }
}
