/*
 * Declares a page bound to BCJoinObservationViewModel through the generic ModelBoundContentPage
 * base.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Brarovo.Solrivik.BoostTheChange.ViewModels;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCJoinObservationPage : BCJoinObservationPageXaml
    {
    }
    /// <summary>
    /// Fixes the view model type so the partial page derives from a non-generic base.
    /// </summary>
    public class BCJoinObservationPageXaml : ModelBoundContentPage<BCJoinObservationViewModel>
    {
    }
}
