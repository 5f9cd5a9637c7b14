/*
 * Declares a page class typed to TravelInViewModel through its generic base, whose constructor
 * adds no setup of its own.
 */
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public class TravelInPageXaml : ModelBoundContentPage<TravelInViewModel>
    {
        public TravelInPageXaml()
        {
        }

    }
}
