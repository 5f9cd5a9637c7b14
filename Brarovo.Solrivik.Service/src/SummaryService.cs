/*
 * Fetches summary content for a given site. GetSummaryAsync stores the site id in a private
 * property before posting to the content node. The header override reads that property back to
 * build the site header, plus an optional admin scope flag.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;

namespace Brarovo.Solrivik.Service
{
	public class SummaryService : BaseQLService, ISummaryService
	{
		private readonly string CONTENT_NODE = "content";
		private string SiteId { get; set; }

		public Task<SummaryContent> GetSummaryAsync(string siteId, SummaryRequest request)
		{
			// Set before the post because the headers are built from SiteId. The value stays set
			// for later GetHeaders calls.
			SiteId = siteId;
			return PostAsync<SummaryContent>(request, CONTENT_NODE);
		}

		/// <summary>
		/// Returns the same headers, using the site id from the last GetSummaryAsync call, or null
		/// before any call.
		/// </summary>
		public IDictionary<string, string> GetHeaders()
		{
			return GetServiceHeaders();
		}

		protected override IDictionary<string, string> GetServiceHeaders()
		{
			var headers = new Dictionary<string, string>() { { SiteHeadersGlobals.Name, SiteId } };
			var profile = Facades.Get<IInetGecoUserService>().AdminProfile;

			if (profile != null && profile.IsEnabled)
			{
				headers.Add(SiteHeadersGlobals.AdminScope, "true");
			}

			return headers;
		}
	}
}
