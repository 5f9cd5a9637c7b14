/*
 * Adds a letter-spacing effect to each new button and holds a LetterSpacing of 3 unless given; the
 * int constructor runs the default one first, then overrides it.
 */
using Brarovo.Solrivik.Comun.Effects;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InetButtonBlack : InetButton
    {
        public int LetterSpacing { get; set; } = 3;

        #region Public Constructors
        public InetButtonBlack() : base()
        {
            Effects.Add(new ButtonLetterSpacingEffect());
        }

        public InetButtonBlack(int letterSpacing) : this()
        {
            LetterSpacing = letterSpacing;
        }
        #endregion Public Constructors
    }
}
