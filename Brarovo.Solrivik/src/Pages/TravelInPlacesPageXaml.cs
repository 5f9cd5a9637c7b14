/*
 * Declares a page tied to TravelInPlacesViewModel through ModelBoundContentPage; its empty
 * constructor adds no behavior beyond what that base class provides.
 */
using System.Runtime.CompilerServices;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.ViewModels;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    public class TravelInPlacesPageXaml : ModelBoundContentPage<TravelInPlacesViewModel>
    {
        public TravelInPlacesPageXaml ()
        {
        }
    }
}
