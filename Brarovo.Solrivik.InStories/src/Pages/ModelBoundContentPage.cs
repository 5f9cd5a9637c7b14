using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.InStories.Services;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.InStories.Pages
{
    /// <summary>
    /// Base of the InStories pages: records a page view each time the page appears, with the menu
    /// item the module was opened from (if any) and the parameters the page sets.
    /// </summary>
    public abstract class ModelBoundContentPage<TViewModel> : Comun.Pages.ModelBoundContentPage<TViewModel>
        where TViewModel : BaseViewModel
    {
        private string[] googleAnalyticsParameters;

        /// <summary>
        /// The menu item the module was opened from.
        /// </summary>
        public InetMenuItem MenuItem { get; private set; }

        /// <summary>
        /// Name of the page (its title, as recorded by analytics).
        /// </summary>
        public string PageName
        {
            get => Title;
            set => Title = value;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            InStoriesGoogleAnalyticsService.SetAnalyticsPageView(this, googleAnalyticsParameters);
        }

        public void SetMenuItem(InetMenuItem menuItem)
        {
            MenuItem = menuItem;
        }

        protected void SetGoogleAnalyticsParameters(params string[] parameters)
        {
            googleAnalyticsParameters = parameters;
        }
    }
}
