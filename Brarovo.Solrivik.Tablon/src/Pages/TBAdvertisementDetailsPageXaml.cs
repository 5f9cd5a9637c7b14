/*
 * Declares a page tied through its generic base to TBAdvertisementDetailsViewModel; its
 * constructor adds no setup.
 */
using Brarovo.Solrivik.Tablon.ViewModels;

namespace Brarovo.Solrivik.Tablon.Pages
{
    public class TBAdvertisementDetailsPageXaml : ModelBoundContentPage<TBAdvertisementDetailsViewModel>
    {
        public TBAdvertisementDetailsPageXaml()
        {
        }
    }
}
