/*
 * Builds the request filter for listing data-protection documents. The constructor takes locale,
 * group and tag, and reads the class type id from the Infografic configuration section. It takes
 * the window end from GenericUtils.GetPageSize with the start at 0, and fixes the ordering to
 * priority, then publish date, both descending. CreateDefaultDataProtectionDocumentsFilter fills
 * in the current country and language, lowercased, and the General group id, so its caller passes
 * only a tag id.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
    public partial class DataProtectionDocumentsFilter
    {
        #region Related Articles

        [JsonProperty("categoryId")]
        public int CategoryId { get; set; }

        [JsonProperty("classTypeId")]
        public long ClassTypeId { get; set; }

        [JsonProperty("country")]
        public string Country { get; set; }

        [JsonProperty("end")]
        public int End { get; set; }

        [JsonProperty("groupId")]
        public string GroupId { get; set; }

        [JsonProperty("language")]
        public string Language { get; set; }

        [JsonProperty("start")]
        public int Start { get; set; }

        [JsonProperty("tagId")]
        public long TagId { get; set; }

        [JsonProperty("orderByCol1")]
        public string OrderByCol1 { get; set; }

        [JsonProperty("orderByCol2")]
        public string OrderByCol2 { get; set; }

        [JsonProperty("orderByType1")]
        public string OrderByType1 { get; set; }

        [JsonProperty("orderByType2")]
        public string OrderByType2 { get; set; }

        [JsonProperty("expirationDate")]
        public long ExpirationDate { get; set; }

        [JsonProperty("publishDate")]
        public long PublishDate { get; set; }

        

        public DataProtectionDocumentsFilter(
            string country,
            string language,
            string groupId,
            long tagId)
        {
            // long.Parse throws FormatException if the configured text is not an integer and
            // OverflowException if it is out of long range, so construction fails in either case.
            ClassTypeId = long.Parse(ConfigurationFacade.Configuration.Infografic["classTypeIdDocuments"].ToString());
            CategoryId = 0;
            TagId = tagId;
            Language = language;
            Country = country;
            GroupId = groupId;

            Start = 0;
            // End is the page size itself; with a page size of 20 the filter asks for Start 0 and
            // End 20.
            End = GenericUtils.GetPageSize();

            // Sent as the primary and secondary sort columns, each with its own direction.
            OrderByCol1 = "priority";
            OrderByType1 = "desc";
            OrderByCol2 = "publishDate";
            OrderByType2 = "desc";

            ExpirationDate = 0;
            PublishDate = 0;
        }

        #endregion

        public static DataProtectionDocumentsFilter CreateDefaultDataProtectionDocumentsFilter(long tagId)
        {
            // Country and language are lowercased here, before they reach the constructor, which
            // stores them unchanged.
            return new DataProtectionDocumentsFilter(LocalizeService.GetCountry().ToLower(), LocalizeService.GetLanguage().ToLower(), ConfigurationFacade.Configuration.General["groupId"].ToString(), tagId);
        }
    }
}
