/*
 * Drives the fashion trends page's lifecycle: a flag set in OnFirstAppearing lets the next
 * OnAppearing skip page tracking and re-initialization, while later appearances run both. Each
 * appearance also restores the header scroll position and marks the fashion site as current.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FashionTrendsPage : FashionTrendsPageXaml
    {
        /// <summary>
        /// Set by OnFirstAppearing and cleared at the end of every OnAppearing.
        /// </summary>
        bool isFirstAppearing;

        public FashionTrendsPage()
        {
            InitializeComponent();
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            isFirstAppearing = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (BindingContext?.HeaderItem != null)
            {
                // Restores the header's stored horizontal offset.
                FashionHeaderView.ScrollTo(BindingContext.HeaderItem.CurrentScrollX);
            }

            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.FashionValue;
            if (!isFirstAppearing)
            {
                BindingContext.TrackPage();
                // Not awaited, so OnAppearing returns before initialization finishes.
                BindingContext.InitializePageAsync().ConfigureAwait(false);
            }
            isFirstAppearing = false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Passes the disappearing event on to the list view.
            FlowListView.OnDisappearing();
        }
    }
}
