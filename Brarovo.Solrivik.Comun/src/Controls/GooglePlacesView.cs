using Newtonsoft.Json;


namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Handlers receive the autocomplete result as the event argument. PlaceType below has implicit
    /// values starting at 0, so an unset PlaceType is All, and inserting a member renumbers every
    /// member after it.
    /// </summary>
    public delegate void PlacesRetrievedEventHandler(object sender, AutoCompleteResult result);

    /// <summary>
    /// Options for filtering the results to a specific type.
    /// </summary>
    public enum PlaceType
    {
        /// <summary>
        /// Returns all available
        /// </summary>
        All,
        /// <summary>
        /// Specifies that the results should be addresses only
        /// </summary>
        Geocode,
        /// <summary>
        /// Specifies that the results should be precise addresses only.
        /// </summary>
        Address,
        /// <summary>
        /// Specifies that the results should be businesses only. 
        /// Business results are returned ONLY if you've [registered for the Places API](https://developers.google.com/places/web-service/get-api-key) 
        /// and included a valid API key in your request; otherwise, any 
        /// “establishment” types you include in your request are ignored.
        /// </summary>
        Establishment,
        /// <summary>
        /// Specifies that the results should be geographical locations only. 
        /// These can be fine-grained (e.g. “Vermont”) or coarse (e.g. 
        /// “France”)
        /// </summary>
        Regions,
        /// <summary>
        /// Specifies that the results should be localities only. Types 
        /// returned are 'locality' or 'sublocality', 'postal_code', 
        /// 'country', 'administrative_area_level_1', 
        /// 'administrative_area_level_2'
        /// </summary>
        Cities
    }
}
