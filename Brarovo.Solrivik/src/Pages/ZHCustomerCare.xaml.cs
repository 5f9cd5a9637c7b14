/*
 * Keeps a customer-care page in step as it is shown and hidden. Each time it appears, it restores
 * the header's horizontal scroll position, records the ZH site value globally, and reruns the
 * binding context's initialization, skipping the appearance flagged by OnFirstAppearing. On
 * disappearing, it passes the event on to the flow list view.
 */
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZHCustomerCarePage : ZHCustomerCarePageXaml
    {
        /// <summary>
        /// Set by OnFirstAppearing and cleared by the next OnAppearing, so only that appearance
        /// skips reinitialization.
        /// </summary>
        private bool isFirstAppearing;

        public ZHCustomerCarePage()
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
            
            if(BindingContext?.ZHHeaderItem != null)
            {
                ZHHeaderView.ScrollTo(BindingContext.ZHHeaderItem.CurrentScrollX);
            }

            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.ZHValue;
            
            if(!isFirstAppearing)
            {
                // Not awaited, so OnAppearing returns before initialization finishes.
                BindingContext.InitializeAsync().ConfigureAwait(false);
            }
            // Cleared so every later appearance reinitializes.
            isFirstAppearing = false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ZHCustomerCareFlowListView.OnDisappearing();
        }
    }
}
