using System;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class GeospatialUtils
    {
        /// <summary>
        /// Mean radius of the Earth in metres.
        /// </summary>
        private const double EarthRadiusInMeters = 6371000;

        /// <summary>
        /// Great-circle distance in metres between two points given in degrees (haversine formula).
        /// </summary>
        public static double GetDistanceInMeters(double latitude1, double longitude1, double latitude2, double longitude2)
        {
            var deltaLatitude = (latitude2 - latitude1).ToRadians();
            var deltaLongitude = (longitude2 - longitude1).ToRadians();

            var a = Math.Sin(deltaLatitude / 2) * Math.Sin(deltaLatitude / 2)
                + Math.Cos(latitude1.ToRadians()) * Math.Cos(latitude2.ToRadians())
                * Math.Sin(deltaLongitude / 2) * Math.Sin(deltaLongitude / 2);

            return EarthRadiusInMeters * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
        }
    }
}
