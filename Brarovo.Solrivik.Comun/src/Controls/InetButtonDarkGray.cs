/*
 * An InetButtonBlack subclass whose int constructor runs the default constructor first, then
 * overrides the inherited LetterSpacing of 3.
 */
using Brarovo.Solrivik.Comun.Effects;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InetButtonDarkGray : InetButtonBlack
    {
        #region Public Constructors
        public InetButtonDarkGray() : base()
        {
            Effects.Add(new ButtonLetterSpacingEffect());
        }

        public InetButtonDarkGray(int letterSpacing) : this()
        {
            LetterSpacing = letterSpacing;
        }
        #endregion Public Constructors
    }
}
