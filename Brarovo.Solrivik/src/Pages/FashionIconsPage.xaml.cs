/*
 * Each time the page shows, it restores the header's horizontal scroll, marks the fashion site as
 * current, and tracks and reloads the view model unless the flag from OnFirstAppearing is still
 * set.
 */
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.ContentViews;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Pages
{
    public partial class FashionIconsPage : FashionIconsPageXaml
    {

        /// <summary>
        /// Set by OnFirstAppearing and cleared by the next OnAppearing, so exactly one appearance
        /// skips tracking and reloading.
        /// </summary>
        private bool isFirstAppearing;

        public FashionIconsPage()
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
                FashionHeaderView.ScrollTo(BindingContext.HeaderItem.CurrentScrollX);

            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.FashionValue;

            if (isFirstAppearing)
            {
                isFirstAppearing = false;
            }
            else
            {
                BindingContext.TrackPage();
                // The task is not awaited, so OnAppearing returns before initialization finishes.
                BindingContext.InitializePageAsync().ConfigureAwait(false);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            FlowListView.OnDisappearing();
        }
    }
}
