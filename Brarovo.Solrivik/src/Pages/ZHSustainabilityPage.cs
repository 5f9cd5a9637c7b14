/*
 * Each time the page appears, it restores the header strip's horizontal scroll, marks the ZH value
 * as the current site and reloads the bound view model, skipping the reload when OnFirstAppearing
 * has just set the flag.
 */
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ZHSustainabilityPage : ZHSustainabilityPageXaml
    {
        private bool _isFirstAppearing;
        public ZHSustainabilityPage()
        {
            InitializeComponent();
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();

            _isFirstAppearing = true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (BindingContext?.ZHHeaderItem != null)
                ZHHeaderView.ScrollTo(BindingContext.ZHHeaderItem.CurrentScrollX);

            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.ZHValue;

            if (!_isFirstAppearing)
            {
                // The call is not awaited, so OnAppearing returns before initialization finishes.
                BindingContext.InitializeAsync().ConfigureAwait(false);
            }

            // Clearing the flag makes every later appearance reload.
            _isFirstAppearing = false;          

        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

        }
    }
}
