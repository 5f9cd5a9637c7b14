/*
 * Builds the store search page from its XAML and fills in the labels of its two pickers and its
 * search field. The two-argument constructor passes its arguments to SetupPage and then calls
 * SetupLanguage. Any exception thrown while constructing is logged as fatal and not rethrown, so
 * the caller still gets a page object.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.AppPages;
using Brarovo.Solrivik.AppPages.Interfaces.PublicLanding;
using Brarovo.Solrivik.Comun.Resources;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.UFS.Models;
using Brarovo.Solrivik.Core.Implementations.PublicLanding.AboutUs.Implementation;
using Brarovo.Solrivik.Core.Implementations.UFS.Models;
using Brarovo.Solrivik.Core.Implementations.Utils;
using Brarovo.Solrivik.Core.Implementations.Utils.Constants;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PublicStoresPage : PublicStoresPageXaml
    {
        /// <summary>
        /// Only loads the XAML, so SetupPage and SetupLanguage never run and the picker and entry
        /// texts stay unset.
        /// </summary>
        public PublicStoresPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Xamarin.Forms.DependencyService.Get<ILogService>().LogFatal(ex);
            }
        }

        public PublicStoresPage(IPublicStoresPage publicStorePage, UFSContentStorePagesResultModel publicResultPage)
        {
            try
            {
                InitializeComponent();

                // SetupPage and SetupLanguage share one try block with InitializeComponent, so if
                // any earlier step throws, the later ones are skipped.
                SetupPage(publicStorePage, publicResultPage);
                SetupLanguage();
            }
            catch (Exception ex)
            {
                Xamarin.Forms.DependencyService.Get<ILogService>().LogFatal(ex);
            }
        }

        /// <summary>
        /// The method contains no await, so the async modifier changes nothing and the method
        /// returns as soon as the work is posted.
        /// </summary>
        private async void SetupLanguage()
        {
            // The setters are posted to the UI thread and run after the constructor returns, so an
            // exception here is never caught by the constructor's try block.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                // The picker titles come from ConstantsInet, while the placeholders and error
                // texts come from LocalizedString.
                this.ChainPicker.Title = ConstantsInet.PICKER_ITEM_CHAIN;
                this.CountryPicker.Title = ConstantsInet.PICKER_ITEM_COUNTRY;
                this.ChainPicker.Placeholder = LocalizedString.inet_publicLanding_chain_placeholder;
                this.CountryPicker.Placeholder = LocalizedString.inet_publicLanding_country_placeholder;
                // Both pickers and the search entry show the same required-field message.
                this.ChainPicker.TextError = LocalizedString.inet_field_required;
                this.CountryPicker.TextError = LocalizedString.inet_field_required;
                this.SearchTermEntry.Placeholder = LocalizedString.inet_publicLanding_searchTerms_placeholder;
                this.SearchTermEntry.TextError = LocalizedString.inet_field_required;
            });
        }
    }
}
