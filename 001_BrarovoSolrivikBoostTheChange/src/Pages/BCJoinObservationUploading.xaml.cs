using Brarovo.Solrivik.BoostTheChange.ViewModels;


using static Brarovo.Solrivik.BoostTheChange.ViewModels.BCJoinObservationUploadingViewModel;

using Xamarin.Forms;

using Brarovo.Solrivik.BoostTheChange.Models;

using Solrivik.Comun.Model.Mobile.Util;
using SOLRIVIK.Service.Services;
using Point = Xamarin.Forms.Point;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public partial class BCJoinObservationUploadingPage : BCJoinObservationUploadingPageXaml
    {
        protected override void OnAppearing()
        {
            // Keep the base call so the page's appearing behaviour still runs.
            base.OnAppearing();
        }
    }

    /// <summary>
    /// XAML cannot name a generic base type, so this non-generic subclass binds the page to its
    /// view model type for the markup.
    /// </summary>
    public abstract class BCJoinObservationUploadingPageXaml : ModelBoundContentPage<BCJoinObservationUploadingViewModel>
    {
    }
}
