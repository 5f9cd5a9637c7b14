using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    /// <summary>
    /// Step after writing a new observation: the groups of its subcategory are listed, so the
    /// user can join one of them (radio button) or publish the observation as a new group.
    /// </summary>
    public class BCUploadObservationViewModel : BCBaseViewModel
    {
        private readonly IObservationServiceQL observationServiceQL = DependencyService.Get<IObservationServiceQL>();

        private ObservationsRequest observationsRequest;
        private BCObservationPageItem observationPageItem;
        private ObservationBaseItem selectedObservation;
        private bool isPublishing;

        public CategoryItem SelectedCategory { get; }

        /// <summary>
        /// The observation being written.
        /// </summary>
        public ObservationItem Observation { get; }

        /// <summary>
        /// The main observations and summaries of the groups of the same subcategory.
        /// </summary>
        public BCObservationPageItem ObservationPageItem
        {
            get => observationPageItem;
            set => SetProperty(ref observationPageItem, value);
        }

        /// <summary>
        /// The group chosen to join; null publishes a new group.
        /// </summary>
        public ObservationBaseItem SelectedObservation
        {
            get => selectedObservation;
            set => SetProperty(ref selectedObservation, value);
        }

        public bool IsPublishing
        {
            get => isPublishing;
            set => SetProperty(ref isPublishing, value);
        }

        public ICommand ContinueCommand { get; }

        public ICommand LoadMoreObservationsCommand { get; }

        public BCUploadObservationViewModel(CategoryItem category, ObservationItem observation)
        {
            SelectedCategory = category;
            Observation = observation;

            ContinueCommand = new Command(ContinueCommandHandler);
            LoadMoreObservationsCommand = new Command(LoadMoreObservationsCommandHandler);

            LoadObservations();
        }

        private async void LoadObservations()
        {
            try
            {
                var configuration = ConfigurationFacade.Configuration.BoostTheChange;
                observationsRequest = new ObservationsRequest(
                    new[] { configuration["observationStructureId"].ToString(), configuration["observationSummaryStructureId"].ToString() },
                    new[] { configuration["tagmain"].ToString() },
                    new[] { Observation?.SubCategoryItem?.SubCategoryId });
                var config = new ServiceConfiguration { RetryToast = true, RetryModal = false };
                ObservationPageItem = new BCObservationPageItem(await observationServiceQL.GetObservations(observationsRequest, config), observationsRequest.Count);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        private async void LoadMoreObservationsCommandHandler()
        {
            if (observationsRequest == null || ObservationPageItem?.HasMoreItems != true)
            {
                return;
            }
            try
            {
                observationsRequest.IncrementPage();
                var config = new ServiceConfiguration { RetryToast = true, RetryModal = false };
                ObservationPageItem.Add(await observationServiceQL.GetObservations(observationsRequest, config), observationsRequest.Count);
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// A radio button chooses its group; choosing the chosen one again clears the choice.
        /// </summary>
        public void SelectObservation(ObservationBaseItem observation)
        {
            if (observation == null || ObservationPageItem == null)
            {
                return;
            }
            bool select = !observation.Selected;
            foreach (var item in ObservationPageItem.ObservationItems)
            {
                item.Selected = false;
            }
            observation.Selected = select;
            SelectedObservation = select ? observation : null;
        }

        /// <summary>
        /// "View more" of a group opens its detail.
        /// </summary>
        public void SeeMore(ObservationBaseItem observation)
        {
            if (observation != null)
            {
                Navigation.PushAsync(new BCObservationDetailPage(true)
                {
                    BindingContext = new BCObservationDetailViewModel(observation, observation.HasGroup)
                });
            }
        }

        /// <summary>
        /// With a chosen group the observation goes to the join upload step; without one it is
        /// published here as the main observation of a new group, which then shows the thanks.
        /// </summary>
        private async void ContinueCommandHandler()
        {
            if (IsPublishing)
            {
                return;
            }
            try
            {
                IsPublishing = true;
                if (SelectedObservation != null)
                {
                    await Navigation.PushAsync(new BCJoinObservationUploadingPage
                    {
                        BindingContext = new BCJoinObservationUploadingViewModel(Observation, SelectedObservation, false, true)
                    });
                }
                else
                {
                    var uploading = new BCJoinObservationUploadingViewModel(Observation) { Navigation = Navigation };
                    await uploading.PublishContentAsync();
                }
            }
            finally
            {
                await Task.Delay(500);
                IsPublishing = false;
            }
        }
    }
}
