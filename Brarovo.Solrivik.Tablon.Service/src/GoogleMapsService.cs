/*
 * Builds a static map image URL from the router's base URL, a configured path and a query that
 * centers on and marks the given coordinates.
 */
using System;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Tablon.Service.Services;

namespace Brarovo.Solrivik.Tablon.Service
{
	public class GoogleMapsService : IMapService
	{
		private readonly string STATIC_MAP_FILTER = "center={latitudeValue},{longitudeValue}&zoom=17&size=364x150&scale=2&markers={latitudeValue},{longitudeValue}";

		public string GetImageMap(double latitude, double longitude)
		{
			// A missing or non-string entry gives null here, which concatenates as empty, so the
			// query follows the base URL directly.
			var urlStaticMap = ConfigurationFacade.Configuration.Tablon["urlStaticMap"] as string;

			var url = RouterUtils.GetBaseUrl() + urlStaticMap;
			var uri = STATIC_MAP_FILTER.FormatWith(latitudeValue => latitude, longitudeValue => longitude);

			return Uri.EscapeUriString(url + uri);
		}
	}
}
