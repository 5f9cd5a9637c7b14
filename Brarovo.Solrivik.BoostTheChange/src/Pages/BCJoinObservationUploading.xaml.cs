/*
 * Declares the uploading page, bound to BCJoinObservationUploadingViewModel through an
 * intermediate base class; neither class adds members.
 */
using Brarovo.Solrivik.BoostTheChange.ViewModels;


using static Brarovo.Solrivik.BoostTheChange.ViewModels.BCJoinObservationUploadingViewModel;

using Xamarin.Forms;


using Point = Xamarin.Forms.Point;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCJoinObservationUploadingPage : BCJoinObservationUploadingPageXaml
    {
    }

    /// <summary>
    /// Closes the generic base over the view model, giving the page a non-generic parent type.
    /// </summary>
    public abstract class BCJoinObservationUploadingPageXaml : ModelBoundContentPage<BCJoinObservationUploadingViewModel>
    {
    }
}
