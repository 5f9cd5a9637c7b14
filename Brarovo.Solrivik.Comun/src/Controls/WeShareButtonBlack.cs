/*
 * An InetButton that adds a ButtonLetterSpacingEffect to each instance. The second constructor
 * chains to the first and then replaces the default LetterSpacing of 3.
 */
using Brarovo.Solrivik.Comun.Effects;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class WeShareButtonBlack : InetButton
    {
        public int LetterSpacing { get; set; } = 3;

        public WeShareButtonBlack()
        {
            Effects.Add(new ButtonLetterSpacingEffect());
        }

        public WeShareButtonBlack(int letterSpacing) : this()
        {
            LetterSpacing = letterSpacing;
        }
    }
}
