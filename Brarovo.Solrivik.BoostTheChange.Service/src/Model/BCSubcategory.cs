/*
 * Category reference used by participations, base items and observation filters, carrying its
 * parent category's id and name under PascalCase keys.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Model
{
    public class BCSubcategory
    {
        [JsonProperty("categoryId")]
        public string CategoryId { get; set; }

        [JsonProperty("categoryName")]
        public string CategoryName { get; set; }

        [JsonProperty("ParentCategoryId")]
        public string ParentCategoryId { get; set; }

        [JsonProperty("ParentCategoryName")]
        public string ParentCategoryName { get; set; }

        /// <summary>
        /// Nullable, so a missing count stays null rather than becoming 0.
        /// </summary>
        [JsonProperty("appearances")]
        public int? Appearances { get; set; }
    }
}
