/*
 * Popup view model that sends a user's category suggestion to the observation service and then
 * asks its owner to close the popup by raising PopupClose. The request combines the configured
 * "formNewCategory" form id, the suggestion text, its parent name and the site language.
 * PopupClose is raised whether or not the call succeeded. OnPopupClose and OnPopupAction let other
 * code raise the two events.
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
    public class BCNewCategoryPopupViewModel : BCBaseViewModel
    {
        public ObservationSuggestionItem SugestionItem { get => sugestionItem; set => SetProperty(ref sugestionItem, value); }

        /// <summary>
        /// Resolved through the Xamarin.Forms dependency service when the instance is created.
        /// </summary>
        readonly IObservationServiceQL observationService = DependencyService.Get<IObservationServiceQL>();

        public ICommand SendNewCategoryCommand { get; }

        ObservationSuggestionItem sugestionItem;

        public BCNewCategoryPopupViewModel()
        {
            SendNewCategoryCommand = new Command(SendNewCategoryCommandHandler);
        }

        /// <summary>
        /// Raised by the command handler after a send, and by OnPopupClose.
        /// </summary>
        public event EventHandler PopupClose;
        public virtual void OnPopupClose()
        {
            if (PopupClose != null)
                PopupClose(this, new EventArgs());
        }

        /// <summary>
        /// Raised only through OnPopupAction.
        /// </summary>
        public event EventHandler PopupAction;
        public virtual void OnPopupAction()
        {
            if (PopupAction != null)
                PopupAction(this, new EventArgs());
        }

        /// <summary>
        /// async void. SugestionItem must be set before the command runs, because the request reads
        /// its Suggestion and ParentName directly.
        /// </summary>
        public async void SendNewCategoryCommandHandler()
        {
            var request = new NewSubcategoryRequest(((System.Collections.Generic.Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["formNewCategory"].ToString(), SugestionItem.Suggestion, BCGlobals.SiteLanguage, SugestionItem.ParentName);

            try
            {
                // Any exception from the call is discarded.
                await observationService.SendNewCategorySuggestionAsync(request);
            }
            catch (Exception)
            {
            }

            // The popup closes once the request has finished, whether or not it succeeded.
            if (PopupClose != null)
                PopupClose(this, new EventArgs());
        }
    }
}
