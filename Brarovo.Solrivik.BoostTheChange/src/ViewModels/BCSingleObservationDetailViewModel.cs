/*
 * Loads one observation by content id for a detail page. It then looks up a related record,
 * filtered by the configured main tag and that observation's Uuid, which may be a main observation
 * or an observation summary depending on its structure id. The related record's category replaces
 * the selected category, and its UuidNoSite is used to log an analytics page view. SeeGroupCommand
 * opens the group detail page for whichever related record was found, and RefreshCommand reruns
 * the same load. GetTranslation fetches one translated field for the current locale and does not
 * depend on the load.
 */
namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    using Comun.Services;
    using Comun.Utils;

    using Brarovo.Solrivik.BoostTheChange.Factory;
    using Brarovo.Solrivik.BoostTheChange.Model;
    using Brarovo.Solrivik.BoostTheChange.Pages;
    using Brarovo.Solrivik.BoostTheChange.Service.Model;
    using Brarovo.Solrivik.BoostTheChange.Service.Request;
    using Brarovo.Solrivik.BoostTheChange.Service.Services;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using Xamarin.Essentials;
    using Xamarin.Forms;

    public class BCSingleObservationDetailViewModel : BCBaseViewModel
    {
        public ObservationItem Observation
        {
            get { return this.observation; }
            set
            {
                this.SetProperty(ref this.observation, value);
            }
        }

        public CategoryItem SelectedCategory
        {
            get { return this.selectedCategory; }
            set
            {
                this.SetProperty(ref this.selectedCategory, value);
            }
        }

        public ObservationItem MainObservation
        {
            get { return this.mainObservation; }
            set
            {
                this.SetProperty(ref this.mainObservation, value);
            }
        }

        public ObservationSummaryItem ObservationSummary
        {
            get { return this.observationSummary; }
            set
            {
                this.SetProperty(ref this.observationSummary, value);
            }
        }

        public bool IsRefreshing
        {
            get { return this.isRefreshing; }
            set
            {
                this.SetProperty(ref this.isRefreshing, value);
            }
        }

        public ICommand SeeGroupCommand { get; }

        public ICommand RefreshCommand { get; }

        private readonly IObservationServiceQL observationService = DependencyService.Get<IObservationServiceQL>();

        private readonly IBCTranslateQLService translateService = DependencyService.Get<IBCTranslateQLService>();

        private ObservationItem mainObservation;

        private ObservationSummaryItem observationSummary;

        private bool isRefreshing;

        private ObservationItem observation;

        private CategoryItem selectedCategory;

        /// <summary>
        /// Loading starts immediately, but Init is async void, so the constructor returns before
        /// any property is filled and the view sees the data only through property change
        /// notifications.
        /// </summary>
        public BCSingleObservationDetailViewModel(string contentId)
        {
            this.SeeGroupCommand = new Command(this.SeeGroupCommandHandler);
            this.RefreshCommand = new Command(this.RefreshCommandHandler);

            this.Init(contentId);
        }

        private async void Init(string contentId)
        {
            try
            {
            BCBaseElement bcElement = await this.observationService.GetObservation(new Service.Request.ObservationRequest(contentId));
            this.Observation = new ObservationItem(bcElement);
            // The observation's own category is set first, so a category is shown even when no
            // related record is found below.
            this.SelectedCategory = this.Observation?.SelectedCategory;

            // This configuration is passed to the list request only; the single-observation call
            // above does not receive it.
            ServiceConfiguration serviceConfiguration = new ServiceConfiguration();
            serviceConfiguration.RetryToast = true;
            serviceConfiguration.RetryModal = false;

            string observationStructureId = ConfigurationFacade.Configuration.BoostTheChange["observationStructureId"].ToString();
            string observationSummaryStructureId = ConfigurationFacade.Configuration.BoostTheChange["observationSummaryStructureId"].ToString();
            string tagMain = ConfigurationFacade.Configuration.BoostTheChange["tagmain"].ToString();

            // The request filters on both structure ids so that either kind of related record can
            // match, and on the main tag together with this observation's Uuid.
            ObservationsRequest request = new ObservationsRequest(
                new string[] { observationStructureId, observationSummaryStructureId },
                new string[] { tagMain, this.Observation.Uuid },
                new string[] { },
                null);

            BCObservationPageItem observations = new BCObservationPageItem(await this.observationService.GetObservations(request, serviceConfiguration), request.Count);

            // Only the first returned item is used. Its structure id decides whether it is treated
            // as a main observation or a summary, and an item matching neither leaves both
            // properties unchanged.
            if (observations?.ObservationItems.Count > 0)
            {
                // Properties are only ever overwritten here, never cleared, so a reload that finds
                // nothing keeps the previous MainObservation or ObservationSummary.
                ObservationBaseItem bcObservation = observations?.ObservationItems.FirstOrDefault();
                if (bcObservation.StructureId.Equals(observationStructureId))
                {
                    this.MainObservation = bcObservation as ObservationItem;
                    this.SelectedCategory = this.MainObservation?.SelectedCategory;
                }
                else if (bcObservation.StructureId.Equals(observationSummaryStructureId))
                {
                    this.ObservationSummary = bcObservation as ObservationSummaryItem;
                    this.SelectedCategory = this.ObservationSummary?.SelectedCategory;
                }
            }

            // The page view is logged only when one of the related records has a non-empty
            // UuidNoSite. MainObservation's value is used whenever it is non-null, giving a path
            // such as /btc/{UuidNoSite}/observation/detail/{contentId}.
            if ((this.MainObservation?.UuidNoSite.IsNotNullOrEmpty() ?? false) || (this.ObservationSummary?.UuidNoSite.IsNotNullOrEmpty() ?? false))
            {
                PageTrackFactory.SetAnalyticsPageView($"/btc/{(this.MainObservation != null ? this.MainObservation.UuidNoSite : this.ObservationSummary.UuidNoSite)}/observation/detail/{contentId}",
                                                      "BoostTheChange: Observations Detail");
            }
            }
            catch (Exception)
            {
                // Loading failed; the view keeps whatever it already shows.
            }
        }

        public async Task<string> GetTranslation(string contentId, string path)
        {
            // Hyphens become underscores, so en-US turns into en_US. The same value is used to
            // build the request and to pick the translation out of the results.
            string locale = LocalizeService.GetLocale().Replace('-', '_');
            string textTranslated = null;
            BCTranslateRequest requestTranslate = new BCTranslateRequest(contentId, locale, new string[] { path });
            IList<BCTranslationQL> translations = await this.translateService.GetTranslationAsync(requestTranslate);
            BCTranslationItem translationItem = new BCTranslationItem(translations, locale);
            // Returns the first translated string for the single requested path, or null when
            // there is none.
            textTranslated = translationItem?.TranslatedList?.FirstOrDefault();

            return textTranslated;
        }

        private void SeeGroupCommandHandler()
        {
            // Nothing happens until the initial observation has loaded. After that, the main
            // observation takes priority over the summary, and the chosen record's HasGroup flag
            // is passed to the group detail view model.
            if (this.Observation != null)
            {
                if (this.MainObservation != null)
                {
                    this.Navigation.PushAsync(new BCObservationDetailPage(false)
                    {
                        BindingContext = new BCObservationDetailViewModel(this.MainObservation, this.MainObservation.HasGroup)
                    });
                }
                else if (this.ObservationSummary != null)
                {
                    this.Navigation.PushAsync(new BCObservationDetailPage(false)
                    {
                        BindingContext = new BCObservationDetailViewModel(this.ObservationSummary, this.ObservationSummary.HasGroup)
                    });
                }
            }
        }

        /// <summary>
        /// Reloads using the current observation's ContentId. Init is not awaited, so IsRefreshing
        /// is set back to false as soon as the load begins rather than when it finishes.
        /// </summary>
        private void RefreshCommandHandler()
        {
            this.IsRefreshing = true;
            this.Init(this.Observation?.ContentId);
            this.IsRefreshing = false;
        }
    }
}
