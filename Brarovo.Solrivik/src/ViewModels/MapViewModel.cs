/*
 * Holds a destination as latitude and longitude strings and, when NavigateToCommand runs, passes
 * them unchanged to PlatformService.OpenTurnByTurnNavigation.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.ViewModels;

using System.Windows.Input;

using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    public class MapViewModel : BaseViewModel
    {
        #region command

        public ICommand NavigateToCommand { get; private set; }

        #endregion
        #region fields

        private string latitude;
        private string longitude;

        #endregion
        #region properties

        public string Latitude
        {
            get { return latitude; }
            set { SetProperty(ref latitude, value); }
        }
        public string Longitude
        {
            get { return longitude; }
            set { SetProperty(ref longitude, value); }
        }

        #endregion

        public MapViewModel() : base()
        {
            NavigateToCommand = new Command(NavigateToCommandHandler);
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so the command exists before the
        /// coordinates are assigned through the property setters.
        /// </summary>
        public MapViewModel(string latitude, string longitude) : this()
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        #region command Handler

        private void NavigateToCommandHandler()
        {
            // Reads the properties when the command executes, so later changes to Latitude or
            // Longitude are used; no parsing or validation happens here.
            PlatformService.OpenTurnByTurnNavigation(Latitude, Longitude);
        }

        #endregion
    }
}
