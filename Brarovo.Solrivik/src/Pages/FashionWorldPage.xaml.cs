/*
 * Restores the fashion header's scroll position, marks fashion as the current site and reloads the
 * view model each time the page appears, skipping the reload on the appearance flagged by
 * OnFirstAppearing.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FashionWorldPage
    {
        /// <summary>
        /// Set by OnFirstAppearing and cleared at the end of every OnAppearing, so each setting
        /// suppresses only one reload.
        /// </summary>
        private bool isFirstAppearing;

        public FashionWorldPage ()
        {
            InitializeComponent ();
        }

        protected override void OnFirstAppearing()
        {
            base.OnFirstAppearing();
            isFirstAppearing = true;
        }

        protected override void OnAppearing ()
        {
            base.OnAppearing ();

            if (BindingContext?.HeaderItem != null)
            {
                FashionHeaderView.ScrollTo(BindingContext.HeaderItem.CurrentScrollX);
            }

            SiteHeadersGlobals.CurrentSiteValue = SiteHeadersGlobals.FashionValue;

            if (!isFirstAppearing)
            {
                // Not awaited, so OnAppearing returns before initialization finishes.
                BindingContext.InitializePageAsync().ConfigureAwait(false);
            }

            isFirstAppearing = false;
        }

        protected override void OnDisappearing ()
        {
            base.OnDisappearing ();
        }

    }
}
