/*
 * Closes ModelBoundCarouselPage over TBAdvertisementDetailsViewModelForiOS to give a concrete iOS
 * advertisement details page; it adds no behavior beyond the base constructor.
 */
using Brarovo.Solrivik.Tablon.Model;
using Brarovo.Solrivik.Tablon.Services;
using Brarovo.Solrivik.Tablon.ViewModels;

using Xamarin.Forms;
using Brarovo.Solrivik.Comun.ContentViews;
using Xamarin.CommunityToolkit.UI.Views;

namespace Brarovo.Solrivik.Tablon.Pages
{
    public class TBAdvertisementDetailsPageXamlForiOS : ModelBoundCarouselPage<TBAdvertisementDetailsViewModelForiOS>
    {

        public TBAdvertisementDetailsPageXamlForiOS():base()
        {

        }
       

       
    }
}
