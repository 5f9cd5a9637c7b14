using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Label holding a block of text with a tappable part; the base of InetUnderlinedBlock.
    /// </summary>
    public class UnderlinedBlock : Label
    {
    }
}
