/*
 * Gives TBAdvertisementsPage a non-generic base: ModelBoundContentPage closed over
 * TBAdvertisementsViewModel, the type its BindingContext members are called on.
 */
using Brarovo.Solrivik.Tablon.Model;
using Brarovo.Solrivik.Tablon.Services;

using Xamarin.Forms;

using Brarovo.Solrivik.Tablon.ViewModels;

namespace Brarovo.Solrivik.Tablon.Pages
{
    public class TBAdvertisementsPageXaml : ModelBoundContentPage<TBAdvertisementsViewModel>
    {

        public TBAdvertisementsPageXaml() : base()
        {

        }
       
    }
}
