/*
 * Plain data classes for deserializing a JSON directions response with Newtonsoft.Json. Directions
 * is the root, holding geocoded waypoints, routes and a status, and each Route holds bounds, legs
 * and an overview polyline. Property names copy the snake_case JSON keys, so the serializer maps
 * them by name without attributes. The classes sit in the global namespace and contain no logic.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Net.Http;


public class GeocodedWaypoint
    {
        public string geocoder_status { get; set; }
        public string place_id { get; set; }
        public List<string> types { get; set; }
    }
public class Northeast
{
    public double lat { get; set; }
    public double lng { get; set; }
}
public class Southwest
{
    public double lat { get; set; }
    public double lng { get; set; }
}
public class Bounds
{
    public Northeast northeast { get; set; }
    public Southwest southwest { get; set; }
}
/// <summary>
/// Distance and Duration both pair display text with an int value; the unit of the value comes from
/// the response.
/// </summary>
public class Dist
{
    public string text { get; set; }
    public int value { get; set; }
}
public class Duration
{
    public string text { get; set; }
    public int value { get; set; }
}
public class EndLocation
{
    public double lat { get; set; }
    public double lng { get; set; }
}
public class StartLocation
{
    public double lat { get; set; }
    public double lng { get; set; }
}
public class Leg
{
    public Dist distance { get; set; }
    public Duration duration { get; set; }
    public string end_address { get; set; }
    public EndLocation end_location { get; set; }
    public string start_address { get; set; }
    public StartLocation start_location { get; set; }
    /// <summary>
    /// These lists are typed as object and keep their arrays untyped, so reading their elements
    /// needs casting.
    /// </summary>
    public List<object> traffic_speed_entry { get; set; }
    public List<object> via_waypoint { get; set; }
}
public class OverviewPolyline
{
    /// <summary>
    /// Holds the route's polyline as one encoded string; nothing here decodes it.
    /// </summary>
    public string points { get; set; }
}
public class Route
{
    public Bounds bounds { get; set; }
    public string copyrights { get; set; }
    public List<Leg> legs { get; set; }
    public OverviewPolyline overview_polyline { get; set; }
    public string summary { get; set; }
    public List<object> warnings { get; set; }
    public List<object> waypoint_order { get; set; }
}
public class Directions
{
    public List<GeocodedWaypoint> geocoded_waypoints { get; set; }
    public List<Route> routes { get; set; }
    public string status { get; set; }
}
