/*
 * Geographic helpers for map Positions: the midpoint of two coordinates on a sphere, decoding of
 * an encoded polyline string into points, and a case-insensitive text substitution in addresses.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using Xamarin.Forms.Maps;

namespace Brarovo.Solrivik.Comun.Utils
{
    static public class MapUtils
    {
        public static Position MidPoint(double lat1, double lon1, double lat2, double lon2)
        {
            double dLon = lon2 - lon1;
            dLon = dLon.ToRadians();
            lat1 = lat1.ToRadians();
            lat2 = lat2.ToRadians();
            lon1 = lon1.ToRadians();
            // Bx and By are the second point's components relative to the first point's meridian;
            // the midpoint follows from the summed vectors with atan2. Example: (0,0) and (0,90)
            // give Bx 0, By 1, so (0,45).
            double Bx = Math.Cos(lat2) * Math.Cos(dLon);
            double By = Math.Cos(lat2) * Math.Sin(dLon);
            double lat3 = Math.Atan2(Math.Sin(lat1) + Math.Sin(lat2), Math.Sqrt((Math.Cos(lat1) + Bx) * (Math.Cos(lat1) + Bx) + By * By));
            double lon3 = lon1 + Math.Atan2(By, Math.Cos(lat1) + Bx);
            return new Position(lat3.ToDegrees(), lon3.ToDegrees());
        }

        public static List<Position> DecodePolyline(string encodedPoints)
        {
            // Null or empty input throws ArgumentNullException rather than returning an empty
            // list.
            if (encodedPoints == null || encodedPoints.Length == 0)
            {
                throw new ArgumentNullException(nameof(encodedPoints));
            }
            char[] polylinechars = encodedPoints.ToCharArray();
            int index = 0;

            int currentLat = 0;
            int currentLng = 0;
            int next5bits;
            int sum;
            int shifter;
            var geo = new List<Position>();
            while (index < polylinechars.Length)
            {
                sum = 0;
                shifter = 0;
                do
                {
                    // Each char minus 63 carries 5 data bits, low-order first; a value of 32 or
                    // more means another chunk follows.
                    next5bits = (int)polylinechars[index++] - 63;
                    sum |= (next5bits & 31) << shifter;
                    shifter += 5;
                } while (next5bits >= 32 && index < polylinechars.Length);

                // If the latitude used the last character, the loop stops without adding a point.
                if (index >= polylinechars.Length)
                    break;

                // The low bit marks a negative value stored inverted: sum 3 gives ~1 = -2, sum 4
                // gives 2.
                currentLat += (sum & 1) == 1 ? ~(sum >> 1) : (sum >> 1);

                sum = 0;
                shifter = 0;
                do
                {
                    next5bits = (int)polylinechars[index++] - 63;
                    sum |= (next5bits & 31) << shifter;
                    shifter += 5;
                } while (next5bits >= 32 && index < polylinechars.Length);

                if (index >= polylinechars.Length && next5bits >= 32)
                    break;

                // Values are deltas added to the previous point and scaled by 100000, so a running
                // total of 3850000 becomes 38.5 degrees.
                currentLng += (sum & 1) == 1 ? ~(sum >> 1) : (sum >> 1);

                geo.Add(new Position(Convert.ToDouble(currentLat) / 100000.0, Convert.ToDouble(currentLng) / 100000.0));
            }

            return geo;
        }

        private const string REGEXP_ARTEIJO = "arteijo";
        private const string REPLACE_ARTEIXO = "Arteixo";

        public static string ReplaceSpecialAddress(string result)
        {
            if (!string.IsNullOrEmpty(result))
            {
                // Replaces every match anywhere in the text, ignoring case.
                return Regex.Replace(result, REGEXP_ARTEIJO, REPLACE_ARTEIXO, RegexOptions.IgnoreCase);
            }

            return result;
        }
    }
}
