/*
 * Holds a latitude and longitude pair for a map view. Both properties raise change notifications
 * under the names in their constants, so bindings update when either value is set.
 */
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Tablon.ViewModels
{
    public class TBMapViewModel : TBBaseViewModel
    {
        public const string LatitudePropertyName = "Latitude";
        private double latitude;

        public double Latitude
        {
            get { return latitude; }
            set
            {
                SetProperty(ref latitude, value, LatitudePropertyName);
            }
        }

        public const string LongitudePropertyName = "Longitude";
        private double longitude;

        public double Longitude
        {
            get { return longitude; }
            set
            {
                SetProperty(ref longitude, value, LongitudePropertyName);
            }
        }

        public TBMapViewModel()
        {
        }

        /// <summary>
        /// Assigning through the properties rather than the fields raises the change notifications.
        /// </summary>
        public TBMapViewModel(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

    }
}
