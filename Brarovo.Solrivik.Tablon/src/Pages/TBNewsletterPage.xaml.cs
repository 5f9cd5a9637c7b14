/*
 * Shows a page with its own navigation bar, a legal-conditions link that must be validated, and
 * country data loaded into the bound view model. The constructor clears any stored country
 * multi-select page. Each time the page appears, it either loads countries from scratch or, if
 * that selector exists and was accepted, reloads from it. The back-tap handler is attached when
 * the page appears and detached when it disappears, so it runs only while the page is visible.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Tablon.Behaviors;
using Brarovo.Solrivik.Tablon.ContentViews;
using Brarovo.Solrivik.Tablon.Service.Model;
using Brarovo.Solrivik.Tablon.ViewModels;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Localization;
using System.Linq;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Tablon.Pages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TBNewsletterPage : TBNewsletterPageXaml {
        /// <summary>
        /// Inputs checked before submitting; it holds only the legal-conditions link.
        /// </summary>
        public readonly IList<TBAbstractInput> ValidationInputList;

        public TBNewsletterPage() {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // Clearing the stored selector makes the first OnAppearing take the LoadCountries
            // branch.
            SelectMultipleBasePage<Country>.DestroyInstance();
            var behavior =
                LegalConditionsLink.Behaviors.FirstOrDefault(x => x is RequiredValidatorBehavior) as RequiredValidatorBehavior;
            // Replaces the required-validator's message with the privacy-specific error text.
            behavior.ErrorMessage = TextResources.tda_validation_error_privacy;
            LegalConditionsLink.LinkAction = () => { OpenLegalConditions(); };
            ValidationInputList = new List<TBAbstractInput>
            {
                LegalConditionsLink,
            };
        }

        protected override void OnAppearing() {
            base.OnAppearing();
            if (SelectMultipleBasePage<Country>.Instance() == null) {
                BindingContext.LoadCountries().ConfigureAwait(false);
            } else {
                var select = SelectMultipleBasePage<Country>.Instance();
                // Acept marks a confirmed selection on the multi-select page; resetting it stops
                // later appearances from reloading the same choice.
                if (select.Acept) {
                    BindingContext.LoadContriesMultiPage();
                    select.Acept = false;
                }
            }
            // Paired with the unsubscribe in OnDisappearing so repeated appearances do not stack
            // duplicate handlers.
            NavigationBar.OnLeftIconClicked += OnBackwardTap;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            NavigationBar.OnLeftIconClicked -= OnBackwardTap;
        }

        private void OpenLegalConditions() {
            Navigation.PushAsync(new TBTermsPage {BindingContext = new TBTermsViewModel()});
        }
        
        private async void OnBackwardTap(object sender, EventArgs e) {
            await Navigation.PopAsync();
        }
    }
}
