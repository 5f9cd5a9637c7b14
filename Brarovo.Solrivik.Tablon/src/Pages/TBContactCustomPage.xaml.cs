/*
 * Builds a contact form page whose own navigation bar replaces the system one. The constructor
 * sets up validation and the terms link. Each appearance initializes the view model with the page
 * type and hands it the email entry, comment editor and legal link. The back-icon handler is
 * attached on appearing and detached on disappearing.
 */
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Tablon.Behaviors;
using Brarovo.Solrivik.Tablon.ContentViews;
using Brarovo.Solrivik.Tablon.ViewModels;
using System;
using System.Linq;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Tablon.Pages
{
    public partial class TBContactCustomPage : TBContactCustomPageXaml
    {
        #region Atributos

        /// <summary>
        /// Tipo de página
        /// </summary>
        private PageType pageType;

        #endregion

        #region Constructores

        public TBContactCustomPage(PageType pageType)
        {
            // Must run first, since the following lines use the named controls it creates.
            InitializeComponent();
            this.pageType = pageType;

            NavigationPage.SetHasNavigationBar(this, false);

            ((RequiredValidatorBehavior)LegalConditionsLink.Behaviors.FirstOrDefault(x => x is RequiredValidatorBehavior)).ErrorMessage = TextResources.tda_validation_error_privacy;
            EmailFriendEntry.Behaviors.Add(new EmailValidatorBehavior());

            // Each tap pushes a fresh terms page with a new view model.
            LegalConditionsLink.LinkAction = () => Navigation.PushAsync(new TBTermsPage { BindingContext = new TBTermsViewModel() });
        }

        #endregion

        #region Ciclo de vida

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so returning to this page initializes again with the same
            // page type.
            this.BindingContext.Init(pageType);

            this.BindingContext.EmailFriendEntry = EmailFriendEntry;
            this.BindingContext.CommentEditor = CommentEditor;
            this.BindingContext.LegalConditionsLink = LegalConditionsLink;

            NavigationBar.OnLeftIconClicked += OnBackwardTap;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Without this removal, each later appearance would add another handler, and one back
            // tap would pop several pages.
            NavigationBar.OnLeftIconClicked -= OnBackwardTap;
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Handler del botón de retroceso
        /// </summary>
        private async void OnBackwardTap(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        #endregion
    }
}
