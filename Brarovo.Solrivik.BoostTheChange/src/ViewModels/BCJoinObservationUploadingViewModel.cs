/*
 * View model for the upload step that publishes an observation, either on its own or joined to a
 * group observation or summary. PublishContentAsync builds an upload request from the
 * observation's image, description, selected subcategory ids and the group's tags, and sends it
 * through the publish service. On success it pushes the finish page bound to the group or summary
 * and increments the group tag's observation count. IsPublishing blocks repeated presses and is
 * cleared only when nothing was published. The cancel command asks for confirmation before popping
 * back to the last subprocess page.
 */
using Brarovo.Solrivik.BoostTheChange.Factory;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Model.Observation;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    /// <summary>
    /// ObservationUploadingViewModel Class
    /// </summary>
    public class BCJoinObservationUploadingViewModel : BCBaseViewModel
    {
        /// <summary>
        /// Resolved through the Xamarin.Forms dependency service when the instance is created;
        /// PublishContentAsync sets its SiteId before every upload.
        /// </summary>
        readonly IPublishService publishService = DependencyService.Get<IPublishService>();

        /// <summary>
        /// Gets or sets whether the observation is the main observation
        /// </summary>
        public Boolean IsMainObservation { get => isMainObservation; set => SetProperty(ref isMainObservation, value); }

        /// <summary>
        /// Gets or sets the observation.
        /// </summary>
        public ObservationItem Observation { get => observation; set => SetProperty(ref observation, value); }

        /// <summary>
        /// Gets or sets the observation summary
        /// </summary>
        public ObservationSummaryItem ObservationSummary { get => observationSummary; set => SetProperty(ref observationSummary, value); }

        /// <summary>
        /// Gets or sets the observation group
        /// </summary>
        public ObservationBaseItem ObservationGroup { get => observationGroup; set => SetProperty(ref observationGroup, value); }

        /// <summary>
        /// Gets or sets the AuthorName and Market of the observation summary
        /// </summary>
        public string AuthorScreenNameandMarket { get => authorScreenNameandMarket; set => SetProperty(ref authorScreenNameandMarket, value); }

        /// <summary>
        /// Gets or sets the FromJoinObservation
        /// </summary>
        public Boolean FromJoinObservation { get => fromJoinObservation; set => SetProperty(ref fromJoinObservation, value); }

        /// <summary>
        /// Gets or sets the FromCreateObservation
        /// </summary>
        public Boolean FromCreateObservation { get => fromCreateObservation; set => SetProperty(ref fromCreateObservation, value); }

        /// <summary>
        /// Gets or sets the HasSummary default false and gets true when the observation is a summary.
        /// </summary>
        public Boolean HasSummary { get => hasSummary; set => SetProperty(ref hasSummary, value); }

        /// <summary>
        /// Gets or sets the information about the process of publishing
        /// to avoid double press the button of Publish and Skip
        /// </summary>
        public Boolean IsPublishing { get => isPublishing; set => SetProperty(ref isPublishing, value); }

        /// <summary>
        /// Gets or sets the cancel button command.
        /// </summary>
        public ICommand CancelButtonCommand { get; }

        /// <summary>
        /// Gets or sets the continue button command.
        /// </summary>
        public ICommand ContinueButtonCommand { get; }

        /// <summary>
        /// Set to true only after the service reports success and never cleared, so from then on
        /// the finally block in PublishContentAsync leaves IsPublishing true and later presses are
        /// ignored.
        /// </summary>
        bool isPublished;
        bool isMainObservation;
        ObservationItem observation;
        ObservationSummaryItem observationSummary;
        ObservationBaseItem observationGroup;
        string authorScreenNameandMarket;
        bool fromJoinObservation;
        bool fromCreateObservation;
        bool hasSummary;
        bool isPublishing;

        /// <summary>
        /// Constructor for BCJoinObservationUploadingViewModel that Is not a Main Observation by groups.
        /// </summary>
        public BCJoinObservationUploadingViewModel(ObservationBaseItem observation, ObservationBaseItem observationGroup,
            bool fromJoinObservation, bool fromCreateObservation)
        {
            IsMainObservation = false;
            // Direct cast, so the observation argument must be an ObservationItem or an
            // InvalidCastException is thrown.
            Observation = (ObservationItem)observation;
            // The group argument fills either ObservationGroup or ObservationSummary. Anything
            // that is not an ObservationItem is cast to ObservationSummaryItem, and that cast
            // throws for any other subtype.
            if (observationGroup is ObservationItem)
            {
                ObservationGroup = (ObservationItem)observationGroup;
                HasSummary = false;
            }
            else
            {
                ObservationSummary = (ObservationSummaryItem)observationGroup;
                HasSummary = true;
            }

            // Not used here except to pass them on to BCFinishPage after a successful publish.
            FromJoinObservation = fromJoinObservation;
            FromCreateObservation = fromCreateObservation;

            this.CancelButtonCommand = new Command(this.CancelButtonCommandHandler);
            this.ContinueButtonCommand = new Command(this.ContinueButtonCommandHandler);
        }

        /// <summary>
        /// Constructor for BCJoinObservationUploadingViewModel that Is a Main Observation by groups.
        /// </summary>
        public BCJoinObservationUploadingViewModel(ObservationBaseItem observation)
        {
            publishService = DependencyService.Get<IPublishService>();
            // This constructor never sets ObservationGroup. PublishContentAsync therefore takes
            // its summary branch and uses only the summary's tags.
            IsMainObservation = true;

            if (observation is ObservationItem)
            {
                Observation = (ObservationItem)observation;
                HasSummary = false;
            }
            else
            {
                ObservationSummary = (ObservationSummaryItem)observation;
                HasSummary = true;
            }

            // .Result blocks until secure storage returns. A missing login record gives a null
            // screen name.
            var screenName = SecureStorageServiceUtil.GetDataAsync("login-data").Result?.NombreCompleto.ToUpper();
            var separator = ", ";
            // The market is the first entry of the user's country list, upper-cased. A null
            // anywhere before Name gives null.
            var market = SecureStorageServiceUtil.GetGecoDataAsync("inet-geco-user-data").Result?.CountryList?.FirstOrDefault()?.Name.ToUpper();
            // String concatenation treats null as empty. For example, NAME and MARKET give "NAME,
            // MARKET", and a missing market gives "NAME, ".
            AuthorScreenNameandMarket = screenName + separator + market;

            this.CancelButtonCommand = new Command(this.CancelButtonCommandHandler);
            this.ContinueButtonCommand = new Command(this.ContinueButtonCommandHandler);
        }

        /// <summary>
        /// Publish the Observation
        /// </summary>
        public async Task PublishContentAsync()
        {
            // Set at the start of a publish and cleared only after a failure, so a second tap
            // during an upload or after a success returns here.
            if (IsPublishing) return;

            // Group and summary are alternatives. This local is null when neither is set, which
            // skips tag copying and leaves the error popup without an image.
            ObservationBaseItem observation = ObservationGroup != null ? ObservationGroup : ObservationSummary;

            try
            {
                this.IsPublishing = true;

                // Reads "siteId" from the BoostTheChange configuration, which must be a
                // Dictionary<string, object>. A bad cast or a missing key throws, and the catch
                // block below logs it.
                publishService.SiteId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["siteId"].ToString();
                // Uses ScreenName from the login record, not the full name used for
                // AuthorScreenNameandMarket.
                string screenName = SecureStorageServiceUtil.GetDataAsync("login-data").Result.ScreenName;

                // The image is always sent with the JPEG MIME type.
                String mimeType = MimeType.GetMimeTypeJpg();

                var toPublish = new MediaPublication(this.Observation.Image, mimeType, screenName,
                   this.Observation.Description, null);


                // The id order is: the observation's own subcategory, then its category's parent
                // subcategory, then the selected where, when and who items. When the category has
                // no parent, a null id is added.
                List<string> SubCategories = new List<string>();

                SubCategories.Add(this.Observation?.SubCategoryItem.SubCategoryId);

                SubCategories.Add(this.Observation.SelectedCategory.CategoryParent?.SubCategoryId);

                // Only items whose Selected flag is set contribute ids.
                foreach (SubCategoryItem item in this.Observation?.WhereCategoryItems)
                {
                    if (item.Selected)
                    {
                        SubCategories.Add(item.SubCategoryId);
                    }
                }

                foreach (SubCategoryItem item in this.Observation.WhenCategoryItems)
                {
                    if (item.Selected)
                    {
                        SubCategories.Add(item.SubCategoryId);
                    }
                }

                foreach (SubCategoryItem item in this.Observation.WhoCategoryItems)
                {
                    if (item.Selected)
                    {
                        SubCategories.Add(item.SubCategoryId);
                    }
                }

                List<string> tagsId = new List<string>();
                // Replaces the observation's tags, so afterwards they mirror the group's tags
                // minus the two configured ones.
                this.Observation.Tags = new ObservableCollection<TagItem>();

                // Tags whose ids equal these two configured values are left out of both the
                // observation and the request.
                string tagMain = ((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["tagmain"].ToString();
                string tagPriority = ((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["tagPriority"].ToString();

                if (observation != null)
                {
                    foreach (TagItem item in observation.Tags)
                    {
                        if (!item.TagId.Equals(tagMain) && !item.TagId.Equals(tagPriority))
                        {
                            this.Observation.Tags.Add(new TagItem(new Service.Model.Tag
                            {

                                Id = item.TagId,
                                Name = item.Name,
                                ObservationsCount = item.ObservationsCount,
                                IdeasCount = item.IdeasCount

                            }));
                            tagsId.Add(item.TagId);
                        }
                    }
                }

                // Turns off the service's retry modal and toast and its own exception and
                // authentication handling. The upload gets 150000 ms, which is 150 seconds.
                ServiceConfiguration serviceConfiguration = new ServiceConfiguration
                {
                    RetryModal = false,
                    RetryToast = false,
                    CustomTimeout = TimeSpan.FromMilliseconds(150000),
                    AvoidExceptionHandling = true,
                    AvoidAuthenticationHandling = true
                };

                // The structure id comes from the "observationStructureId" configuration key. The
                // description, site language, subcategory ids, tag ids and screen name complete
                // the request.
                var request = new CreateObservationRequest(((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["observationStructureId"].ToString(), toPublish.Description, BCGlobals.SiteLanguage, SubCategories, tagsId, screenName);

                // The image and its MIME type are passed separately from the request body.
                ContentPublishResponse appContentResponse = await publishService.AddCreateObservationAsync(request, toPublish.Image, toPublish.MediaType, serviceConfiguration);

                // A null response or a false Success both take the error branch.
                if (appContentResponse?.Success == true)
                {
                    // Marks success before any navigation, so an exception thrown later still
                    // leaves IsPublishing true.
                    isPublished = true;
                    Observation.ContentId = appContentResponse?.Content?.ContentId;

                    // The page view is tracked only when the group or summary has a non-empty
                    // UuidNoSite and the response returned a content id. Example path:
                    // /btc/{uuid}/observation/join/{contentId}.
                    if (ObservationGroup?.UuidNoSite?.IsNotNullOrEmpty() == true || ObservationSummary?.UuidNoSite?.IsNotNullOrEmpty() == true)
                    {
                        if (Observation.ContentId.IsNotNullOrEmpty())
                        {
                            PageTrackFactory.SetAnalyticsPageView($"/btc/{ (ObservationGroup!=null? ObservationGroup.UuidNoSite: ObservationSummary.UuidNoSite) }/observation/join/{Observation.ContentId}", "BoostTheChange: Join Observation");
                        }
                    }

                    // Waits 500 ms before navigating to the finish page.
                    await Task.Delay(500);

                    // Both branches push the same finish page with the same texts and the
                    // category's border image. They differ only in binding to the group or the
                    // summary and in how the count is updated.
                    if (ObservationGroup != null)
                    {
                        await Navigation.PushAsync(new BCFinishPage(
                            FromCreateObservation, false, FromJoinObservation)
                        {
                            BindingContext = new BCFinishViewModel(ObservationGroup)
                            {
                                FirstText = TextResources.bc_thanks_observation_first_text,
                                SecondText = TextResources.bc_thanks_observation_second_text,
                                Image = Observation.SelectedCategory.BorderImage,  
                            }
                        });

                        if (ObservationGroup?.GroupTag != null)
                        {
                            // The count is stored as a string and parsed, incremented and written
                            // back. For example, "1" becomes "2", and since 2 > 1 HasGroup is set.
                            // A non-numeric count makes int.Parse throw into the catch block after
                            // the page has already been pushed.
                            ObservationGroup.GroupTag.ObservationsCount = ((int.Parse(ObservationGroup.GroupTag.ObservationsCount)) + 1).ToString();
                            if (int.Parse(ObservationGroup.GroupTag.ObservationsCount) > 1)
                            {
                                ObservationGroup.HasGroup = true;
                            }
                        }
                    }
                    else
                    {
                        await Navigation.PushAsync(new BCFinishPage(
                            FromCreateObservation, false, FromJoinObservation)
                        {
                            BindingContext = new BCFinishViewModel(ObservationSummary)
                            {
                                FirstText = TextResources.bc_thanks_observation_first_text,
                                SecondText = TextResources.bc_thanks_observation_second_text,
                                Image = Observation.SelectedCategory.BorderImage,
                            }
                        });

                        if (ObservationSummary?.GroupTag != null)
                        {
                            // For a summary only the count is incremented; HasGroup is not
                            // touched.
                            ObservationSummary.GroupTag.ObservationsCount = ((int.Parse(ObservationSummary.GroupTag.ObservationsCount)) + 1).ToString();
                        }
                    }
                }
                else
                {
                    // Shows the generic form error popup with the category popup image of the
                    // group or summary. IsPublishing is cleared in finally so the user can try
                    // again.
                    BCPopupUtils.ActionOrCancelPopup(Navigation, null, observation?.SelectedCategory?.PopUpImage,
                        TextResources.inet_form_popup_error, string.Empty, string.Empty);
                }
            }
            catch (Exception exception)
            {
                // Exceptions are logged and not rethrown.
                log.WriteLine(exception);
            }
            finally
            {
                // Keeps IsPublishing set for another 500 ms after a failure before it is cleared.
                await Task.Delay(500);

                if (!isPublished)
                {
                    this.IsPublishing = false;
                }
            }
        }

        /// <summary>
        /// Method to redirect to BCCreatePage
        /// </summary>
        void CancelButtonCommandHandler()
        {
            // Confirming the popup pops back to the last subprocess page with cancelProcess set.
            // The image comes from the observation's category, and the button texts are
            // upper-cased.
            BCPopupUtils.ActionOrCancelPopup(Navigation, async () =>
            {
                await BCRootPage.RootPageInstance.PopToLastSubprocessPage(cancelProcess: true);

            }, Observation?.SelectedCategory?.PopUpImage,
                    TextResources.bc_popup,
                    TextResources._continue.ToUpper(),
                    TextResources.bc_give_up.ToUpper());
        }

        /// <summary>
        /// Method to push BCFinishPage and Upload Content
        /// </summary>
        private async void ContinueButtonCommandHandler()
        {
            // PublishContentAsync catches and logs its own errors inside its try block, so the
            // handler only awaits it.
            await PublishContentAsync();
        }
    }

}
