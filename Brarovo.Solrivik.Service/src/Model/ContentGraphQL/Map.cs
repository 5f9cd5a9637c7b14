/*
 * Wraps the "coordinate" array of a map field as a list of Coordinate points.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brarovo.Solrivik.Service.Model.ContentGraphQL
{
    public class Map
    {
        [JsonProperty(PropertyName = "coordinate")]
        public IEnumerable<Coordinate> Coordinate { get; set; }
    }
}
