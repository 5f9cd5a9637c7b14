/*
 * Declares a page bound to WSNextTripsRemovePopupViewModel through its generic base class, with no
 * members of its own beyond a constructor.
 */
using Brarovo.Solrivik.WeShare.ViewModels;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public class WSNextTripsRemovePopupPageXaml : ModelBoundContentPage<WSNextTripsRemovePopupViewModel>
    {
        public WSNextTripsRemovePopupPageXaml() : base()
        {
        }
    }
}
