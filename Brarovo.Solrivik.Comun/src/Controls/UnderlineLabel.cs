using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Label whose text is underlined, used for tappable texts such as tabs and "load more" links.
    /// </summary>
    public class UnderlineLabel : Label
    {
        public UnderlineLabel()
        {
            TextDecorations = TextDecorations.Underline;
        }
    }
}
