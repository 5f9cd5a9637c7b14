/*
 * Banner texts and flags read from JSON. Three bool flags for the manage-settings, reject-all and
 * accept-all buttons are each paired with their own text.
 */
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Model
{
	public class SolviTroBanner
	{
		[JsonProperty("backgroundColor")]
		public string BackgroundColor { get; set; }
		[JsonProperty("bannerTitle")]
		public string BannerTitle { get; set; }
		[JsonProperty("bannerNoticeText")]
		public string BannerNoticeText { get; set; }
		[JsonProperty("showManageMySettingsButton")]
		public bool ShowManageMySettingsButton { get; set; }
        [JsonProperty("manageMySettingsText")]
		public string ManageMySettingsText { get; set; }
		[JsonProperty("showRejectAllButton")]
		public bool ShowRejectAllButton { get; set; }
        [JsonProperty("rejectAllText")]
		public string RejectAllText { get; set; }
		[JsonProperty("showAcceptAllButton")]
		public bool ShowAcceptAllButton { get; set; }
        [JsonProperty("acceptAllText")]
		public string AcceptAllText { get; set; }
		[JsonProperty("bannerDPDTitle")]
		public string BannerDPDTitle { get; set; }
		[JsonProperty("bannerDPDDescription")]
		public string[] BannerDPDDescription { get; set; }
		
		/// <summary>
		/// Read-only and computed on each access. Null or empty gives an empty string; otherwise
		/// the items are joined with a comma and a space, so ["a", "b"] becomes "a, b".
		/// </summary>
		public string BannerDPDDescriptionFormatted { 
			get
			{
				if (BannerDPDDescription == null || BannerDPDDescription.Length == 0)
				{
					return string.Empty;
				}

				return string.Join(", ", BannerDPDDescription);
			}
		}
		
		/// <summary>
		/// Kept as a raw string; nothing here checks that it is a well-formed link.
		/// </summary>
		[JsonProperty("bannerIABPartnersLink")]
		public string BannerIABPartnersLink { get; set; }
	}
}
