using Brarovo.Solrivik.BoostTheChange.Model;

namespace Brarovo.Solrivik.BoostTheChange.ViewModels
{
    /// <summary>
    /// The thank-you page after a contribution: two texts and the category image. With a group
    /// (MainObservation) the page also offers to add an idea to it.
    /// </summary>
    public class BCFinishViewModel : BCBaseViewModel
    {
        private string image;
        private string firstText;
        private string secondText;
        private ObservationBaseItem mainObservation;

        public string Image
        {
            get => image;
            set => SetProperty(ref image, value);
        }

        public string FirstText
        {
            get => firstText;
            set => SetProperty(ref firstText, value);
        }

        public string SecondText
        {
            get => secondText;
            set => SetProperty(ref secondText, value);
        }

        public ObservationBaseItem MainObservation
        {
            get => mainObservation;
            set => SetProperty(ref mainObservation, value);
        }

        public BCFinishViewModel()
        {
        }

        public BCFinishViewModel(ObservationBaseItem mainObservation)
        {
            MainObservation = mainObservation;
        }
    }
}
