/*
 * Specialises the generic base page for WSNextTripsViewModel without adding behaviour; its empty
 * constructor only runs the base constructor.
 */
using Brarovo.Solrivik.WeShare.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public class WSNextTripsPageXaml : ModelBoundContentPage<WSNextTripsViewModel>
    {
        public WSNextTripsPageXaml()
        {
        }
    }
}
