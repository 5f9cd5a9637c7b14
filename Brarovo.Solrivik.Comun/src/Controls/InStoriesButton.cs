/*
 * Defines a button that attaches a letter-spacing effect and carries a LetterSpacing value,
 * defaulting to 3, plus a transparent variant that only inherits it.
 */
using Brarovo.Solrivik.Comun.Effects;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InStoriesButton : GeneralButton
    {
        public int LetterSpacing { get; set; } = 3;

        public InStoriesButton() : base()
        {
            Effects.Add(new InStoriesButtonLetterSpacingEffect());
        }

        /// <summary>
        /// Chaining to this() adds the effect first, and only then is LetterSpacing overwritten
        /// with the given value.
        /// </summary>
        public InStoriesButton(int letterSpacing) : this()
        {
            LetterSpacing = letterSpacing;
        }
    }

    public class InStoriesButtonTransparent : InStoriesButton
    {
        public InStoriesButtonTransparent() : base()
        {
        }
    }
}
