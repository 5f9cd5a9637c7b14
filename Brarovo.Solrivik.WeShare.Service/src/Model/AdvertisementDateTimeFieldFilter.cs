/*
 * Holds a date range as two strings, fromDate and toDate, with no parsing or range check done
 * here.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service.Model
{
    public class AdvertisementDateTimeFieldFilter
	{
        [JsonProperty("fromDate")]
        public string FromDate { get; set; }
        [JsonProperty("toDate")]
        public string ToDate { get; set; }

    }
}
