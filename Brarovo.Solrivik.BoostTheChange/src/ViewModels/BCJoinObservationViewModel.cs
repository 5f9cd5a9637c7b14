

using Brarovo.Solrivik.BoostTheChange.Model;
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.BoostTheChange.Service.Services;
using Brarovo.Solrivik.BoostTheChange.Utils;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    /// <summary>
    /// Represents the screen of join observation
    /// </summary>
    public class BCJoinObservationViewModel : BCBaseViewModel
    {
        /// <summary>
        /// Gets or sets the Observation.
        /// </summary>
        public ObservationItem MainObservation { get => mainObservation; set => SetProperty(ref mainObservation, value); }

        /// <summary>
        /// Gets or sets the observation summary
        /// </summary>
        public ObservationSummaryItem ObservationSummary { get => observationSummary; set => SetProperty(ref observationSummary, value); }

        /// <summary>
        /// Gets or sets the HasSummary default false
        /// and gets true when the observation is a summary
        /// </summary>
        public Boolean HasSummary { get => hasSummary; set => SetProperty(ref hasSummary, value); }


        /// <summary>
        /// Gets or sets the add observation button command.
        /// </summary>
        public ICommand AddObservationCommand { get; }

        /// <summary>
        /// Gets or sets the add idea button command.
        /// </summary>
        public ICommand AddIdeaCommand { get; }

        ObservationItem mainObservation;
        ObservationSummaryItem observationSummary;

        bool hasSummary;

        public BCJoinObservationViewModel(ObservationBaseItem observation)
        {
            // Any non-ObservationItem is treated as a summary, so exactly one of MainObservation
            // or ObservationSummary is set, and HasSummary records which one.
            if (observation is ObservationItem)
            {
                MainObservation = (ObservationItem)observation;
                HasSummary = false;
            }
            else
            {
                ObservationSummary = (ObservationSummaryItem)observation;
                HasSummary = true;
            }

            this.AddObservationCommand = new Command(this.AddObservationCommandHandler);
            this.AddIdeaCommand = new Command(this.AddIdeaCommandHandler);
        }

        /// <summary>
        /// the corresponding handling of the command that redirects to the photograph
        /// in the process of creating of observation page.
        /// </summary>
        private void AddObservationCommandHandler()
        {
            if (MainObservation != null)
            {
                // Joins by creating a new observation from the same category and parent. The
                // navigation task is not awaited.
                Navigation.PushAsync(new BCCreateObservationPage(true)
                {
                    BindingContext = new BCCreateObservationViewModel(MainObservation.SelectedCategory, MainObservation, false)
                });
            }
            else
            {
                Navigation.PushAsync(new BCCreateObservationPage(true)
                {
                    BindingContext = new BCCreateObservationViewModel(ObservationSummary.SelectedCategory, ObservationSummary, false)
                });
            }
        }
        /// <summary>
        /// The handling of the command that redirects to the creation of an idea.
        /// </summary>
        private void AddIdeaCommandHandler()
        {
            if (MainObservation != null)
            {
                // The idea starts from the observation being joined, with its HasGroup flag.
                Navigation.PushAsync(new BCCreateIdeaPage(false, false)
                {
                    BindingContext = new BCCreateIdeaViewModel(MainObservation, MainObservation.HasGroup)
                });
            }
            else
            {
                Navigation.PushAsync(new BCCreateIdeaPage(false, false)
                {
                    BindingContext = new BCCreateIdeaViewModel(ObservationSummary, ObservationSummary.HasGroup)
                });
            }
        }
    }
}
