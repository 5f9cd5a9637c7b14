/*
 * Reads a two-entry price range.
 */
using Newtonsoft.Json;
namespace Brarovo.Solrivik.Tablon.Service.Model
{
    public class RangePrice
    {
        [JsonProperty("doubleList")]
        public double?[] Range { get; set; }

        /// <summary>
        /// True only when the array exists and both entries have values. With [null, 50] it is
        /// false.
        /// </summary>
        public bool ContainsRangePrice { get { return Range != null && Range[0].HasValue && Range[1].HasValue; } }

        /// <summary>
        /// Both bounds read as 0 when their entry has no value, and both assume at least two
        /// entries.
        /// </summary>
        public double? MinimumPrice { get { return Range[0].GetValueOrDefault(); } }

        public double? MaximumPrice { get { return Range[1].GetValueOrDefault(); } }
    }
}
