using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Tablon.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Pages
{
    /// <summary>
    /// Represents a Model Bound Page that can be used when a page vieWmodel needs to start and/or close other pages.
    /// </summary>
    public abstract class ModelBoundContentPage<TViewModel> : Comun.Pages.ModelBoundContentPage<TViewModel>
        where TViewModel : BaseViewModel
    {
        private string[] googleAnalyticsParameters;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Records a page view on every appearance, including returning to this page, not only
            // the first.
            TablonGoogleAnalyticsService.SetAnalyticsPageView(this, googleAnalyticsParameters);
        }

        /// <summary>
        /// Called with no arguments, this stores an empty array rather than null.
        /// </summary>
        protected void SetGoogleAnalyticsParameters(params string[] parameters)
        {
            googleAnalyticsParameters = parameters;
        }
    }
}
