/*
 * A GeneralButton that adds a WeShareButtonLetterSpacingEffect to each instance. LetterSpacing is
 * a plain, unbindable property that defaults to 2.
 */
using Brarovo.Solrivik.Comun.Effects;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class WeShareButton : GeneralButton
    {
        public int LetterSpacing { get; set; } = 2;

        public WeShareButton()
        {
            Effects.Add(new WeShareButtonLetterSpacingEffect());
        }

        public WeShareButton(int letterSpacing) : this()
        {
            LetterSpacing = letterSpacing;
        }
    }
}
