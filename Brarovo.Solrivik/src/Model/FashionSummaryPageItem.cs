/*
 * Builds the summary page from the nested field groups of the first content field. Each group
 * becomes one FashionSummaryItem, and all of them share a single image URL taken from the
 * "summaryImage" configuration entry.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Solrivik.Model
{
	public class FashionSummaryPageItem
	{
		public string TitleContent { get; set; }
		public IList<FashionSummaryItem> FashionSummaryItems { get; }

		public FashionSummaryPageItem(FashionSummaryContent fashionSummaryContent)
		{
			IEnumerable<IEnumerable<ContentField>> contentFields = fashionSummaryContent?.Content?.ContentFields?.FirstOrDefault()?.ContentFields;
			// With no groups it returns here, leaving TitleContent and FashionSummaryItems null.
			if (contentFields.IsNullOrEmpty())
			{
				return;
			}

			TitleContent = fashionSummaryContent?.Content?.Title;

			// The configuration entry is resolved once, outside the loop. A missing key or a null
			// value throws here.
			string headerImage = RouterUtils.GetGraphQLUrlImage(((Dictionary<string, object>)ConfigurationFacade.Configuration.Fashion)["summaryImage"].ToString());
			// Groups rejected by IsNotNullOrEmpty are dropped before the items are built.
			FashionSummaryItems = contentFields
				.Where(c => c.IsNotNullOrEmpty())
				.Select(c => new FashionSummaryItem(c, headerImage))
				.ToList();
		}
	}
}
