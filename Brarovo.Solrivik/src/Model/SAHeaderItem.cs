/*
 * Turns a Header into a header image URL and a list of section tabs. It also tracks which tab is
 * selected and how far the tab strip should scroll to reach it. MarkSectionAsSelected sets the
 * selection and the scroll offset together. The two getters read that selection back, with
 * fallbacks when nothing is selected. A null header leaves Image and SectionItems null.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
	public class SAHeaderItem
	{
		private const string IMAGE_PATH = "image";
		
		public string Image { get; }
		public IList<SASectionItem> SectionItems { get; }

		public double CurrentScrollX { get; set; }

		private static readonly List<SASectionType> orderOfSections = new List<SASectionType>
		{
			SASectionType.Home,
			SASectionType.Collections,
			SASectionType.CustomerExperience,
			SASectionType.Trends,
			SASectionType.Lifestyle,
			SASectionType.Unknown
		};

		public SAHeaderItem(Header header)
		{
			if (header == null)
			{
				return;
			}

			// The URL is taken from the first content entry's first field whose Path is "image"
			// and that has media. Any null link along this chain yields a null URL.
			var url = header.ContentPage?.Content?.FirstOrDefault()?.Content?.ContentFields?.FirstOrDefault(c =>
				c != null && c.Path == IMAGE_PATH && c.Media.IsNotNullOrEmpty())?.Media?.FirstOrDefault().Url;

			Image = RouterUtils.GetGraphQLUrlImage(url);

			// Sections keep the order of the header category's subcategories.
			SectionItems = header?.Category?.SubCategories?.Select(c => new SASectionItem(c)).ToList();
		}

		public void MarkSectionAsSelected(string categoryId)
		{
			if (SectionItems == null)
				return;

			// Adds 40 for every section before the selected one.
			CurrentScrollX = 0;
			// Trace: for sections A, B, C with C's id, A and B each add 40, giving 80. If no id
			// matches, every section adds 40 and none is marked selected.
			var selectedFound = false;
			foreach (var section in SectionItems)
			{
				section.IsSelected = section.CategoryId == categoryId;
				if (section.IsSelected)
					selectedFound = true;
				if (!selectedFound)
					CurrentScrollX += 40;
			}
		}

		public string GetCurrentSelectedSection()
		{
			// If nothing is selected, the first section's id is returned. If there are no sections
			// at all, the configured home id is returned.
			return SectionItems?.FirstOrDefault(s => s.IsSelected)?.CategoryId ?? SectionItems?.FirstOrDefault()?.CategoryId ?? SASectionTypeUtils.HomeCategoryId; 
		}
		
		public SASectionItem GetCurrentSelectedSectionItem()
		{
			return SectionItems?.FirstOrDefault(s => s.IsSelected);
		}
	}
}
