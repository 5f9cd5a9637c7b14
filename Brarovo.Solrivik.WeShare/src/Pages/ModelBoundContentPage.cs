/*
 * Reports an analytics page view every time the page appears, passing whatever parameters a
 * subclass stored earlier through SetGoogleAnalyticsParameters.
 */
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.WeShare.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public abstract class ModelBoundContentPage<TViewModel> : Brarovo.Solrivik.Comun.Pages.ModelBoundContentPage<TViewModel>
        where TViewModel : BaseViewModel
    {
        /// <summary>
        /// Stays null until SetGoogleAnalyticsParameters runs, so any appearance before that passes
        /// null.
        /// </summary>
        private string[] googleAnalyticsParameters;

        protected override void OnAppearing()
        {
            base.OnAppearing();
            WeShareGoogleAnalyticsService.SetAnalyticsPageView(this, googleAnalyticsParameters);
        }

        protected void SetGoogleAnalyticsParameters(params string[] parameters)
        {
            googleAnalyticsParameters = parameters;
        }
   }
}
