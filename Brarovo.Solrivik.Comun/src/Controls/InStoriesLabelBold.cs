/*
 * Declares a plain Label subtype that adds no behaviour of its own.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InStoriesLabelBold : Label
    {
        public InStoriesLabelBold() : base()
        {
        }
    }
}
