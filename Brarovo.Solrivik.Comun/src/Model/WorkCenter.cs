/*
 * Named location with a radius, used to test whether a point falls within that radius of its
 * center.
 */
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model
{
	public class WorkCenter
	{
		[JsonProperty("name")]
		public string Name { get; set; }
		[JsonProperty("latitude")]
		public double Latitude { get; set; }
		[JsonProperty("longitude")]
		public double Longitude { get; set; }
		[JsonProperty("radius")]
		public int Radius { get; set; }

		public bool IsInWorkCenter(double latitude, double longitude)
		{
			var distance = GeospatialUtils.GetDistanceInMeters(Latitude, Longitude, latitude, longitude);
			// The boundary is inclusive: with Radius 100, a distance of 100 is inside and 100.5 is
			// outside.
			return distance <= Radius;
		}
	}
}
