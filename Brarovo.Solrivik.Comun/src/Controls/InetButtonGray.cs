/*
 * An InetButtonBlack subclass whose int constructor runs the default constructor first, then
 * overrides the inherited LetterSpacing of 3.
 */
using Brarovo.Solrivik.Comun.Effects;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InetButtonGray : InetButtonBlack
    {
        #region Public Constructors
        public InetButtonGray() : base()
        {
            Effects.Add(new ButtonLetterSpacingEffect());
        }

        public InetButtonGray(int letterSpacing) : this()
        {
            LetterSpacing = letterSpacing;
        }
        #endregion Public Constructors
    }
}
