/*
 * JSON shapes for contact blocks and content sections, both nested in Facility. A ContactInfo
 * holds a name, description and icon, plus a list of PhoneInfo entries. Each PhoneInfo has its own
 * list of PhoneNumberInfo items and descriptive strings. Content pairs a titleRev1 title with
 * rich_text text.
 */
using Brarovo.Solrivik.Service.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Model
{
    public partial class ContactInfo
    {
        #region Related Articles

        [JsonProperty("descInfo")]
        public string DescInfo { get; set; }

        [JsonProperty("iconInfo")]
        public string IconInfo { get; set; }

        [JsonProperty("nameInfo")]
        public string NameInfo { get; set; }

        #region"Phone"
        /// <summary>
        /// The JSON key is singular while the property is a list. Unlike the list fields in
        /// FacilitySlr, no SingleOrArrayConverter is attached, so the value is expected as a JSON
        /// array.
        /// </summary>
        [JsonProperty("phoneInfo")]
        public IList<PhoneInfo> PhonesInfo { get; set; }

        #endregion
        #endregion
    }

    public partial class Content
    {
        #region Related Articles

        [JsonProperty("titleRev1")]
        public string TitleRev1 { get; set; }

        [JsonProperty("rich_text")]
        public string RichText { get; set; }
        #endregion
    }

    public partial class PhoneInfo
    {
        /// <summary>
        /// Nested list: each phone entry can carry several numbers, and each number is an object
        /// with a phoneNumber key, not a bare string.
        /// </summary>
        [JsonProperty("phoneNumberInfo")]
        public IList<PhoneNumberInfo> PhoneNumbers { get; set; }

        [JsonProperty("phoneDesc")]
        public string PhoneDesc { get; set; }

        [JsonProperty("phoneName")]
        public string PhoneName { get; set; }

        [JsonProperty("mailIcon")]
        public string MailIcon { get; set; }

        [JsonProperty("other")]
        public string Other { get; set; }
    }

    public partial class PhoneNumberInfo
    {
        [JsonProperty("phoneNumber")]
        public string Number { get; set; }
    }
}
