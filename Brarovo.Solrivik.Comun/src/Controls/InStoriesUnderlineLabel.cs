/*
 * Declares a label, derived from the multi-line label, that attaches an underline effect when it
 * is constructed.
 */
using Brarovo.Solrivik.Comun.Effects;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InStoriesUnderlineLabel : InStoriesLabel
    {
        #region Constructores

        public InStoriesUnderlineLabel() : base()
        {
            Effects.Add(new UnderlineLabelEffect());
        }

        #endregion
    }
}
