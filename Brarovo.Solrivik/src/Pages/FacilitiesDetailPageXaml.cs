/*
 * Binds a page to FacilitiesDetailViewModel through ModelBoundContentPage without extra members.
 */
using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    public class FacilitiesDetailPageXaml : ModelBoundContentPage<FacilitiesDetailViewModel>
    {
    }
}
