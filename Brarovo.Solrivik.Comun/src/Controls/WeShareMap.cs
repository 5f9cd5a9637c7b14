/*
 * A Map that holds route data in plain properties: the coordinates, the distance and duration
 * text, and the start and end addresses and positions. The coordinate list starts empty rather
 * than null.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class WeShareMap : Map
    {
        public List<Position> RouteCoordinates { get; set; }

        public string RouteDistance { get; set; }

        public string RouteDuration { get; set; }

        public string RouteStartAddress { get; set; }

        public Position RouteStartLocation { get; set; }

        public string RouteEndAddress { get; set; }

        public Position RouteEndLocation { get; set; }

        public WeShareMap() : base() {
            RouteCoordinates = new List<Position>();
        }
    }
}
