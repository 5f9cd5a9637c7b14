/*
 * Popup view model that sends a subcategory suggestion, built from SuggestionItem and the
 * configured "formNewCategory" form id, through the observation service. Unlike the category
 * popup, a failed send returns without closing the popup. A successful send records an analytics
 * page view and raises PopupClose. DescriptionChars holds a character counter text for the view.
 */
using Brarovo.Solrivik.BoostTheChange.Factory;
using Brarovo.Solrivik.BoostTheChange.Model.Observation;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System;
using System.Windows.Input;
using Xamarin.Forms;


namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    public class BCNewSubcategoryPopupViewModel : BCBaseViewModel
    {
        public ObservationSuggestionItem SuggestionItem { get => suggestionItem; set => SetProperty(ref suggestionItem, value); }

        readonly IObservationServiceQL observationService = DependencyService.Get<IObservationServiceQL>();

        public string DescriptionChars { get => descriptionChars; set => SetProperty(ref descriptionChars, value); }

        public ICommand SendNewCategoryCommand { get; }

        ObservationSuggestionItem suggestionItem;

        /// <summary>
        /// Starts as "0/50", built from 0 and the 50 limit. Nothing in this class updates it.
        /// </summary>
        string descriptionChars = "0/" + 50;
        public BCNewSubcategoryPopupViewModel()
        {
            SendNewCategoryCommand = new Command(SendNewCategoryCommandHandler);
        }

        public event EventHandler PopupClose;
        public virtual void OnPopupClose()
        {
            if (PopupClose != null)
                PopupClose(this, new EventArgs());
        }

        public event EventHandler PopupAction;
        public virtual void OnPopupAction()
        {
            if (PopupAction != null)
                PopupAction(this, new EventArgs());
        }

        /// <summary>
        /// async void. SuggestionItem must be set before the command runs, because the request
        /// reads its Suggestion and ParentName before the null check below.
        /// </summary>
        public async void SendNewCategoryCommandHandler()
        {
            var request = new NewSubcategoryRequest(((System.Collections.Generic.Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["formNewCategory"].ToString(), SuggestionItem.Suggestion, BCGlobals.SiteLanguage, SuggestionItem.ParentName);

            try
            {
                await observationService.SendNewCategorySuggestionAsync(request);
            }
            catch (Exception)
            {
                // On failure the popup stays open and no page view is tracked.
                return;
            }

            // Tracking needs both a parent name and a suggestion. For example, parent P and
            // suggestion S give the path /btc/P/suggestion/S.
            if (SuggestionItem != null && SuggestionItem.ParentName.IsNotNullOrEmpty() && SuggestionItem.Suggestion.IsNotNullOrEmpty())
            {
                PageTrackFactory.SetAnalyticsPageView($"/btc/{SuggestionItem.ParentName}/suggestion/{SuggestionItem.Suggestion}", "BoostTheChange: Suggestion");
            }

            // Reached only after a successful send.
            if (PopupClose != null)
                PopupClose(this, new EventArgs());
        }
    }
}
