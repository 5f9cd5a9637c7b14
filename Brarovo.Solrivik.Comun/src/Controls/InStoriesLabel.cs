/*
 * Declares a multi-line label subtype that adds nothing to its base.
 */
namespace Brarovo.Solrivik.Comun.Controls
{
    public class InStoriesLabel : MultiLineLabel
    {
        public InStoriesLabel() : base()
        {
        }
    }
}
