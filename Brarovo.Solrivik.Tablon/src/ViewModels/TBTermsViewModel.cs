/*
 * Builds the address of a localized legal terms page and exposes it as TermsUri only once the page
 * is found reachable; it also provides back navigation. InitAsync must run before TermsUri is
 * read. It takes the language and country from LocalizeService, fills in a missing country from
 * the language, joins Tablon configuration entries into the URL and checks that URL through
 * IGenericService. BackwardTap pops the current page.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.ViewModels
{
    public class TBTermsViewModel : TBBaseViewModel
    {
        #region Properties
        private Uri termsUri;
        /// <summary>
        /// Resolved once, when the view model is created, through the Xamarin.Forms
        /// DependencyService; InitAsync uses it for the reachability check.
        /// </summary>
        private IGenericService genericService = DependencyService.Get<IGenericService>();
        private IBasicAuthentication authentication;

        public Uri TermsUri
        {
            get { return termsUri; }
            set
            {
                SetProperty(ref termsUri, value);
            }
        }

        public IBasicAuthentication Authentication
        {
            get { return authentication; }
            set
            {
                SetProperty(ref authentication, value);
            }
        }
        #endregion

        #region Methods
        public async Task InitAsync()
        {
            // Each InitAsync call replaces Authentication with a new BasicAuthentication instance.
            this.Authentication = new BasicAuthentication();
            var lang = LocalizeService.GetLanguage();
            var country = LocalizeService.GetCountry();
            // With no country from the locale, one is derived from the language, e.g. "en" gives
            // "US" and "fr" gives "FR".
            if (country.Equals(""))
            {
                if (lang.Equals("en"))
                {
                    country = "US";
                }
                else if (lang.Equals("cs"))
                {
                    country = "CZ";
                }
                else if (lang.Equals("el"))
                {
                    country = "GR";
                }
                else if (lang.Equals("ko"))
                {
                    country = "KR";
                }
                else if (lang.Equals("zh"))
                {
                    country = "CN";
                }
                else if (lang.Equals("pt"))
                {
                    country = "BR";
                }
                else if (lang.Equals("ja"))
                {
                    country = "JP";
                }
                else
                {
                    // Any other language is uppercased to form the country, so "de" gives "DE" and
                    // the page "de-DE.html" is requested.
                    country = lang.ToUpper();
                }
            }
            // The environment base URL is the Tablon "key" entry followed by the domain from
            // LocalizeService.
            var tablonEnvironmentUrl = $"{ConfigurationFacade.Configuration.Tablon["key"]}{LocalizeService.GetDomain()}";
            // Built as base URL plus static path plus legal terms path plus "lang-country.html",
            // e.g. "...es-ES.html".
            var termsUrl = tablonEnvironmentUrl + ConfigurationFacade.Configuration.Tablon["urlStatic"].ToString() + ConfigurationFacade.Configuration.Tablon["legalTermsPath"].ToString() + lang + "-" + country + ".html";
            // TermsUri is set only when the page answers; otherwise it stays null.
            if (await this.genericService.IsReacheableUrlAsync(termsUrl))
            {
                TermsUri = new Uri(termsUrl);
            }
		}

        public void BackwardTap()
        {
            // The pop is started but not awaited, so BackwardTap returns before navigation
            // finishes.
            this.Navigation.PopAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Event handler form of BackwardTap; sender and arguments are ignored.
        /// </summary>
        public void BackwardTap(object sender, EventArgs e)
        {
            this.BackwardTap();
        }
        #endregion
    }
}
