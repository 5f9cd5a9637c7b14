using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Entry for typing a place. The places found for the text typed are handed to
    /// PlacesRetrieved handlers.
    /// </summary>
    public class PlacesBar : BorderlessEntry
    {
        public event PlacesRetrievedEventHandler PlacesRetrieved;
    }

    /// <summary>
    /// The places found for a text.
    /// </summary>
    public class AutoCompleteResult
    {
        public List<AutoCompletePrediction> AutoCompletePlaces { get; set; }
    }

    /// <summary>
    /// One place found: its full address and the id to ask for its details.
    /// </summary>
    public class AutoCompletePrediction
    {
        public string FullAddress { get; set; }

        public string Place_ID { get; set; }
    }
}
