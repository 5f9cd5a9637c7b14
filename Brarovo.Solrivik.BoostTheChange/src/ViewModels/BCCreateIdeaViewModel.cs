/*
 * Drives the screen where a user writes an idea for an observation or an observation summary and
 * then publishes it, either as new content or as an edit of an existing idea. The constructor
 * picks the mode: create mode if no idea is passed, edit mode otherwise. In create mode it starts
 * an empty idea, loads the goal list in the background and may fetch the observation thumbnail.
 * Each field is edited in a popup whose view model gets the same IdeaItem instance.
 * UploadCommandHandler builds id and value lists, sends the create or edit request, then navigates
 * on success or shows an error popup. IsAlreadyOpened and IsPublishing block repeated taps while
 * work is under way.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.BoostTheChange.Factory;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.Service;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    public class BCCreateIdeaViewModel: BCBaseViewModel
    {
        private readonly IPublishService publishService = DependencyService.Get<IPublishService>();
        /// <summary>
        /// Goals passed by the caller, or loaded by LoadGoals in create mode; the field popup falls
        /// back to these only when Idea.Goals is null.
        /// </summary>
        private ObservableCollection<GoalItem> allGoals;
        private IBCIdeaService bcIdeaService = DependencyService.Get<IBCIdeaService>();
        private readonly IObservationServiceQL observationService = DependencyService.Get<IObservationServiceQL>();
        /// <summary>
        /// The constructor sets either this or observationSummary from the runtime type of its
        /// argument. Later code picks between the two with MainObservation != null checks.
        /// </summary>
        private ObservationItem mainObservation;
        private ObservationSummaryItem observationSummary;
        private bool hasSummary;
        private IdeaItem idea;
        private bool isObservationsGroup;
        /// <summary>
        /// UploadCommandHandler does nothing while this is false, and this class never assigns it.
        /// </summary>
        private bool answered;
        private bool fromJoinIdea;
        private bool editIdea;
        private bool isPublishing;
        private bool isAlreadyOpened;
        private bool isPublished;
        /// <summary>
        /// In edit mode, a new IdeaItem built from Idea when the screen opens; this class never
        /// reads it afterwards.
        /// </summary>
        private IdeaItem initialIdeaToEdit;

        public ObservationItem MainObservation
        {
            get => mainObservation;
            set => SetProperty(ref mainObservation, value);
        }

        public ObservationSummaryItem ObservationSummary
        {
            get => observationSummary;
            set => SetProperty(ref observationSummary, value);
        }

        public bool HasSummary
        {
            get => hasSummary;
            set => SetProperty(ref hasSummary, value);
        }

        public IdeaItem Idea
        {
            get => idea;
            set => SetProperty(ref idea, value);
        }

        public bool IsObservationsGroup
        {
            get => isObservationsGroup;
            set => SetProperty(ref isObservationsGroup, value);
        }

        public bool Answered
        {
            get => answered;
            set => SetProperty(ref answered, value);
        }

        public bool FromJoinIdea
        {
            get => fromJoinIdea;
            set => SetProperty(ref fromJoinIdea, value);
        }
        
        public bool EditIdea
        {
            get => editIdea;
            set => SetProperty(ref editIdea, value);
        }

        public bool IsPublishing
        {
            get => isPublishing;
            set => SetProperty(ref isPublishing, value);
        }
        
        public bool IsAlreadyOpened
        {
            get => isAlreadyOpened;
            set => SetProperty(ref isAlreadyOpened, value);
        }

        public bool IsPublished
        {
            get => isPublished;
            set => SetProperty(ref isPublished, value);
        }

        public IdeaItem InitialIdeaToEdit
        {
            get => initialIdeaToEdit;
            set => SetProperty(ref initialIdeaToEdit, value);
        }
        
        public ICommand CloseCommand { get; }
        public ICommand EditFieldCommand { get; }
        public ICommand UploadCommand { get; }

        public BCCreateIdeaViewModel(ObservationBaseItem mainObservation, bool isObservationsGroup, IdeaItem idea = null, bool fromJoinIdea = false,
            ObservableCollection<GoalItem> allGoals = null)
        {
            // An ObservationItem fills MainObservation. Any other argument is cast to
            // ObservationSummaryItem, so a different subtype would throw here.
            if (mainObservation is ObservationItem observation)
            {
                MainObservation = observation;
                HasSummary = false;
            }
            else
            {
                ObservationSummary = (ObservationSummaryItem)mainObservation;
                HasSummary = true;
            }
            
            IsObservationsGroup = isObservationsGroup;
            Idea = idea;
            EditIdea = idea != null;
            FromJoinIdea = fromJoinIdea;
            this.allGoals = allGoals;

            CloseCommand = new Command(CloseCommandHandler);
            EditFieldCommand = new Command<IdeaFieldItem>(EditFieldCommandHandler);
            UploadCommand = new Command(UploadCommandHandler);

            if (idea == null)
            {
                Idea = new IdeaItem();
                // Not awaited, so allGoals can still be null if a field popup opens before the
                // request returns; the popup then gets a null list and shows no goals.
                _ = LoadGoals();
                LoadObservationImage();
            }
            else
            {
                InitialIdeaToEdit = new IdeaItem(Idea);
            }
        }

        /// <summary>
        /// Only for a single observation with no thumbnail: it fetches the full observation by
        /// ContentId and copies just its thumbnail. It reads the isObservationsGroup field, which
        /// the constructor sets before calling this.
        /// </summary>
        private async void LoadObservationImage()
        {
            if (!isObservationsGroup && MainObservation != null && MainObservation.ImageThumbnail.IsNullOrEmpty())
            {
                var observation = new ObservationItem(await observationService.GetObservation(new ObservationRequest(MainObservation.ContentId)));
                MainObservation.ImageThumbnail = observation.ImageThumbnail;
            }
        }

        /// <summary>
        /// Asks for confirmation before leaving. The confirm action pops back to the last
        /// subprocess page, and the popup image comes from whichever observation is set.
        /// </summary>
        private void CloseCommandHandler()
        {
            var navigation = Navigation;
            Action okAction = async () =>
            {
                await BCRootPage.RootPageInstance.PopToLastSubprocessPage();
            };
            var popupImage = MainObservation != null ? MainObservation.SelectedCategory.PopUpImage : ObservationSummary.SelectedCategory.PopUpImage ;
            
            BCPopupUtils.ActionOrCancelPopup(navigation, okAction, popupImage, 
                TextResources.bc_popup,
                TextResources._continue.ToUpper(), TextResources.bc_give_up.ToUpper());
        }
        
        /// <summary>
        /// Starts the async handler without awaiting it, so the command returns at once.
        /// </summary>
        public void EditFieldCommandHandler(IdeaFieldItem ideaFieldItem)
        {
            EditFieldCommandHandlerAsync(ideaFieldItem).ConfigureAwait(false);
        }

        private async Task EditFieldCommandHandlerAsync(IdeaFieldItem ideaFieldItem)
        {
            // The finally block holds this flag for 500 ms after the push, so a second tap in that
            // window is also ignored.
            if (IsAlreadyOpened) return;

            try
            {
                IsAlreadyOpened = true;
                
                var bcEditIdeaFieldPopupPage = new BCEditIdeaFieldPopupPage()
                {
                    BindingContext = new BCEditIdeaFieldPopupViewModel(Idea, Idea.Goals != null ? Idea.Goals : allGoals, ideaFieldItem)
                };
                
                await Navigation.PushPopupAsync(bcEditIdeaFieldPopupPage);
            }
            finally
            {
                await Task.Delay(500);
                IsAlreadyOpened = false;
            }
            
        }

        private async Task LoadGoals()
        {
            // Fetches goals only when the caller supplied none.
            if (allGoals == null)
            {
                var goalsRequest = new BCGoalsRequest();
                var goalsResponse = await bcIdeaService.GetGoalsAsync(goalsRequest, false);

                var goalsItem = new GoalsItem(goalsResponse);
                allGoals = goalsItem?.Goals;
            }
        }
        
        public async void UploadCommandHandler()
        {
            // Stays true after a successful publish, so the handler cannot run twice for the same
            // idea.
            if (IsPublishing) return;

            try
            {
                IsPublishing = true;
                if (Answered)
                {
                    var allValues = new List<string>();
                    var observationsIds = new List<string>();
                    
                    // Each id prefers MainObservation and falls back to ObservationSummary. The
                    // list order is parent category, then subcategory, then each checked goal's
                    // category. Example: parent "A", subcategory "B" and two checked goals give
                    // four ids.
                    var categoryId = MainObservation?.SelectedCategory?.CategoryParent?.SubCategoryId ?? ObservationSummary?.SelectedCategory?.CategoryParent?.SubCategoryId;
                    if (categoryId != null)
                    {
                       observationsIds.Add(categoryId); 
                    }
                    
                    var subCatId = MainObservation?.SubCategoryItem?.SubCategoryId ?? ObservationSummary?.SubCategoryItem?.SubCategoryId;
                    if (subCatId != null)
                    {
                        observationsIds.Add(subCatId); 
                    }
                    
                    // Unchecked goals are skipped, and a null or empty goal list adds nothing.
                    if (Idea.Goals.IsNotNullOrEmpty())
                    {
                        foreach (var goal in Idea.Goals.Where(g => g.IsChecked))
                        {
                            observationsIds.Add(goal.Category.CategoryId);
                        }
                    }

                    // The request gets only positions, not field names, so this order defines
                    // which value is which. Null or empty entries become empty strings, which
                    // keeps all nine slots.
                    string[] values = new string[] {Idea.Solution, Idea.Impact, Idea.Inspiration, Idea.Needs, Idea.Budget, Idea.Who, Idea.Time, Idea.Risks, Idea.Link};

                    foreach (var item in values)
                    {
                        allValues.Add(item.IsNotNullOrEmpty() ? item : string.Empty);
                    }

                    // 150000 ms is a 150 s timeout. Retry UI and the shared exception and
                    // authentication handling are turned off, so failures show up as a non-success
                    // response or as an exception caught below.
                    var config = new ServiceConfiguration
                    {
                        RetryModal = false,
                        RetryToast = false,
                        CustomTimeout = TimeSpan.FromMilliseconds(150000),
                        AvoidExceptionHandling = true,
                        AvoidAuthenticationHandling = true
                    };

                    // The site id is read from configuration on every publish, before either
                    // request is sent.
                    publishService.SiteId = ConfigurationFacade.Configuration.BoostTheChange["siteId"].ToString();
                    if (!editIdea)
                    {
                        // A create request carries the site language and the Uuid of whichever
                        // observation is set.
                        var request = new BCCreateIdeaRequest(allValues, observationsIds, BCGlobals.SiteLanguage, MainObservation != null ? MainObservation.Uuid : ObservationSummary.Uuid);
                        var contentPublishResponse = await publishService.AddCreateIdeaAsync(request, config);

                        if(contentPublishResponse?.Success == true)
                        {
                            // Setting this keeps IsPublishing true after the final delay, so the
                            // button stays locked.
                            IsPublished = true;

                            var observation = MainObservation ?? (ObservationBaseItem)ObservationSummary;
                
                            if (observation.GroupTag != null)
                            {
                                // The count is stored as a string. For example, "4" becomes "5"; a
                                // value that int.Parse rejects throws into the catch below.
                                observation.GroupTag.IdeasCount = (int.Parse(observation.GroupTag.IdeasCount) + 1).ToString();
                            }
                            
                            if (observation != null && observation.UuidNoSite.IsNotNullOrEmpty() 
                                                    && contentPublishResponse.Content?.ContentId.IsNotNullOrEmpty() == true)
                            {
                                // The tracked path looks like
                                // /btc/{UuidNoSite}/idea/create/{ContentId}. It is sent only when
                                // both parts are present.
                                PageTrackFactory.SetAnalyticsPageView("/btc/" + observation.UuidNoSite + "/idea/create/" + contentPublishResponse.Content.ContentId , "BoostTheChange: Create Idea");
                            }
                
                            // Waits 800 ms, then pushes the finish page with texts and a border
                            // image taken from the observation's category.
                            await Task.Delay(800);
                            await Navigation.PushAsync(new BCFinishPage(false, FromJoinIdea, false)
                            {
                                BindingContext = new BCFinishViewModel()
                                {
                                    FirstText = TextResources.bc_thanks_idea_first_text,
                                    SecondText = TextResources.bc_thanks_idea_second_text,
                                    Image = MainObservation != null ? MainObservation.SelectedCategory.BorderImage : ObservationSummary.SelectedCategory.BorderImage
                                }
                            });
                        }
                        else
                        {
                            var popupImage = MainObservation != null ? MainObservation.SelectedCategory.PopUpImage : ObservationSummary.SelectedCategory.PopUpImage ;
                            // The error popup has no action and empty button texts. IsPublishing
                            // is reset afterwards, so the user can retry.
                            BCPopupUtils.ActionOrCancelPopup(Navigation, null, popupImage, 
                                TextResources.inet_form_popup_error,
                                string.Empty, string.Empty);
                        }
                    }
                    else
                    {
                        // An edit request reuses the idea's ContentId, default language and
                        // publish date instead of the current site language.
                        var request = new BCEditIdeaRequest(allValues, observationsIds, MainObservation != null ? MainObservation.Uuid : ObservationSummary.Uuid, Idea.ContentId, 
                            idea.DefaultLanguage, idea.PublishDate);
                        var contentPublishResponse = await publishService.AddEditIdeaAsync(request, config);

                        if(contentPublishResponse?.Success == true)
                        {
                            IsPublished = true;
                
                            // Either observation's UuidNoSite is enough for tracking, but the path
                            // below takes MainObservation's when it is set.
                            if ((MainObservation?.UuidNoSite.IsNotNullOrEmpty() == true ||
                                ObservationSummary?.UuidNoSite.IsNotNullOrEmpty() == true)
                            && contentPublishResponse.Content?.ContentId.IsNotNullOrEmpty() == true)
                            {
                                PageTrackFactory.SetAnalyticsPageView("/btc/" + (MainObservation != null ? MainObservation.UuidNoSite : ObservationSummary.UuidNoSite) + "/idea/update/" + contentPublishResponse.Content.ContentId , "BoostTheChange: Update Idea");
                            }
                
                            // Goes back without animation instead of showing a finish page.
                            await Navigation.PopAsync(false);
                        }
                        else
                        {
                            var popupImage = MainObservation != null ? MainObservation.SelectedCategory.PopUpImage : ObservationSummary.SelectedCategory.PopUpImage ;
                            BCPopupUtils.ActionOrCancelPopup(Navigation, null, popupImage, 
                                TextResources.inet_form_popup_error,
                                string.Empty, string.Empty);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed. IsPublished stays false, so the reset below
                // lets the user retry.
                log.WriteLine(e);
            }

            // After 500 ms the button is re-enabled, but only if nothing was published.
            await Task.Delay(500);
            
            if (!IsPublished)
            {
                IsPublishing = false;
            }
        }
    }
}
