/*
 * Binds one user's legal advice record: whether it was accepted, the user, site, country and
 * language it applies to, the media read into Pdf, and the advice id with its LegalAdviceInfo.
 */
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Model
{
	public class GecoUserLegalAdvice
	{
		[JsonProperty("Id")]
		public string Id { get; set; }

		/// <summary>
		/// Non-nullable, so a missing accepted key reads as false.
		/// </summary>
		[JsonProperty("accepted")]
		public bool Accepted { get; set; }

		[JsonProperty("userId")]
		public string UserId { get; set; }

		[JsonProperty("siteId")]
		public string SiteId { get; set; }

		[JsonProperty("countryId")]
		public string CountryId { get; set; }

		[JsonProperty("language")]
		public string Language { get; set; }

		[JsonProperty("media")]
		public Media Pdf { get; set; }

		[JsonProperty("legalAdviceId")]
		public string LegalAdviceId { get; set; }

		[JsonProperty("legalAdvice")]
		public LegalAdviceInfo Info { get; set; }
	}
}
