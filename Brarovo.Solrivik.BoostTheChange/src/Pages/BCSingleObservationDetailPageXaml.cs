/*
 * Ties the single-observation detail page to its view model by closing the generic page base over
 * that type.
 */
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    /// <summary>
    /// A non-generic base that fixes the type argument, so the partial page derives from a plain
    /// class.
    /// </summary>
    public class BCSingleObservationDetailPageXaml:ModelBoundContentPage<BCSingleObservationDetailViewModel>
    {
    }
    public partial class BCSingleObservationDetailPage: BCSingleObservationDetailPageXaml
    {
    }
}
