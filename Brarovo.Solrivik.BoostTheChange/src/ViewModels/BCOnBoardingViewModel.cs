/*
 * Loads the onboarding slides for the structure id taken from configuration, and steps through
 * them by Position. Next goes on to the following slide and closes the page after the last one;
 * Close closes at once.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Brarovo.Solrivik.BoostTheChange.Model;
using Brarovo.Solrivik.BoostTheChange.Service;
using Brarovo.Solrivik.BoostTheChange.Service.Request;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    /// <summary>
    /// The onboarding slides of BoostTheChange, as configured in the onboarding structure.
    /// </summary>
    public class BCOnBoardingViewModel : BCBaseViewModel
    {
        private readonly IBCOnboardingService onboardingService = DependencyService.Get<IBCOnboardingService>();

        private ObservableCollection<BCOnBoardingItem> slides = new ObservableCollection<BCOnBoardingItem>();
        /// <summary>
        /// The zero-based index of the shown slide, changed here by NextCommand.
        /// </summary>
        private int position;

        public ObservableCollection<BCOnBoardingItem> Slides
        {
            get => slides;
            set => SetProperty(ref slides, value);
        }

        public int Position
        {
            get => position;
            set => SetProperty(ref position, value);
        }

        public ICommand NextCommand { get; }

        public ICommand CloseCommand { get; }

        public BCOnBoardingViewModel()
        {
            NextCommand = new Command(NextCommandHandler);
            CloseCommand = new Command(CloseCommandHandler);
            // Runs without being awaited, so Slides is empty until the service answers; a failure
            // is only logged and leaves the slides empty.
            LoadSlides();
        }

        private async void LoadSlides()
        {
            try
            {
                // A missing configuration key throws here and is caught below, leaving no slides.
                string structureId = ConfigurationFacade.Configuration.BoostTheChange["onboardingStructureId"].ToString();
                var page = await onboardingService.GetOnboardingPageAsync(new BCOnboardingRequest(structureId));
                // Each onboarding entry becomes one slide; a null page or list gives an empty
                // collection.
                Slides = new ObservableCollection<BCOnBoardingItem>(page?.OnBoarding?.Select(onBoarding => new BCOnBoardingItem(onBoarding)) ?? Enumerable.Empty<BCOnBoardingItem>());
            }
            catch (Exception e)
            {
                log.WriteLine(e);
            }
        }

        /// <summary>
        /// The next slide; after the last one the onboarding closes.
        /// </summary>
        private void NextCommandHandler()
        {
            // With 3 slides, Position moves 0, 1, 2, and a press at 2 closes. With no slides Count
            // - 1 is -1, so the first press closes.
            if (Position < Slides.Count - 1)
            {
                Position++;
            }
            else
            {
                CloseCommandHandler();
            }
        }

        private void CloseCommandHandler()
        {
            // The pop is not awaited, so any navigation error is not observed here.
            Navigation.PopAsync();
        }
    }
}
