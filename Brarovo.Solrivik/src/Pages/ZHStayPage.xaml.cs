/*
 * Page that, on each appearance, restores the header's horizontal scroll position, marks the ZH
 * site as current and reloads its binding context, except right after OnFirstAppearing has run. On
 * disappearing it notifies the articles list.
 */
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    public partial class ZHStayPage : ZHStayPageXaml
    {
        private bool isFirstAppearing;

        public ZHStayPage()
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

            if (BindingContext?.ZHHeaderItem != null)
            {
                ZHHeaderView.ScrollTo(BindingContext.ZHHeaderItem.CurrentScrollX);
            }

            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.ZHValue;

            // The reload is skipped only when OnFirstAppearing set the flag, and it runs without
            // being awaited.
            if (!isFirstAppearing)
            {
                var lastCommandTask = BindingContext.InitializeAsync().ConfigureAwait(false);
            }

            // Cleared here so that later appearances reload.
            isFirstAppearing = false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            ZHStayArticlesFlowListView.OnDisappearing();
        }
    }
}
