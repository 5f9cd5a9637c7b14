/*
 * Declares an underline label that attaches an underline effect in its constructor on top of its
 * base.
 */
using Brarovo.Solrivik.Comun.Effects;
using Brarovo.Solrivik.Comun.Controls;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class WeShareUnderlineLabel : UnderlineLabel
    {
        public WeShareUnderlineLabel() : base()
        {
            Effects.Add(new UnderlineLabelEffect());
        }
    }
}
