/*
 * Declares a search entry subtype of the done-entry control with no added behaviour.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InStoriesSearchEntry : DoneEntry
    {
        #region Constructores

        public InStoriesSearchEntry() : base()
        {
        }

        #endregion
    }
}
