using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Tablon.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Pages
{
    /// <summary>
    /// Represents a Model Bound Page that can be used when a page vieWmodel needs to start and/or close other pages.
    /// </summary>
    public abstract class ModelBoundCarouselPage<TViewModel> : Comun.Pages.ModelBoundCarouselPage<TViewModel>
        where TViewModel : BaseViewModel
    {
        /// <summary>
        /// Stays null until SetGoogleAnalyticsParameters is called, and that null is passed on as
        /// it is.
        /// </summary>
        private string[] googleAnalyticsParameters;

        protected override void OnAppearing()
        {
            // The base appearing logic runs before the page view is recorded.
            base.OnAppearing();
            TablonGoogleAnalyticsService.SetAnalyticsPageView(this, googleAnalyticsParameters);
        }

        /// <summary>
        /// Replaces any earlier parameters, and the new ones are sent from the next appearance on,
        /// not right away.
        /// </summary>
        protected void SetGoogleAnalyticsParameters(params string[] parameters)
        {
            googleAnalyticsParameters = parameters;
        }
    }
}
