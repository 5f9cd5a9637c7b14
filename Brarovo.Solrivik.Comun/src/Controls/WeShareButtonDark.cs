/*
 * Declares a dark button variant that adds a letter-spacing effect and can set LetterSpacing from
 * its constructor.
 */
using Brarovo.Solrivik.Comun.Effects;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class WeShareButtonDark : WeShareButton
    {
        #region Constructores

        public WeShareButtonDark() : base()
        {
            Effects.Add(new WeShareButtonLetterSpacingEffect());
        }

        /// <summary>
        /// this() adds the effect first; the given spacing then replaces whatever LetterSpacing the
        /// base set.
        /// </summary>
        public WeShareButtonDark(int letterSpacing) : this()
        {
            LetterSpacing = letterSpacing;
        }

        #endregion
    }
}
