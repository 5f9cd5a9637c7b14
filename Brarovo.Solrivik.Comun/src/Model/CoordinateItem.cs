/*
 * Observable latitude and longitude held as strings and converted to a Xamarin.Forms.Maps Position
 * only when asked.
 */
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms.Maps;

namespace Brarovo.Solrivik.Comun.Model
{
	public class CoordinateItem : ObservableObject
	{
		private string latitude;
		private string longitude;

		public string Latitude { 
			get 
			{
				return latitude;
			}
			set
			{
                SetProperty(ref latitude, value);
			}
		}

		public string Longitude { 
			get 
			{
				return longitude;
			}
			set
			{
                SetProperty(ref longitude, value);
			}
		}

		public CoordinateItem(string lat, string lon) {
			Longitude = lon;
			Latitude = lat;
		}

		public Position ToPosition()
		{
			// The conversion runs on every call, so a later change to either string shows up in
			// the next Position returned.
			return new Position(Latitude.ToDoubleInvariantCulture(), Longitude.ToDoubleInvariantCulture());
		}
	}
}
