/*
 * Builds the header model for the fashion screen from a Header. It takes the media URL of the
 * first "image" field in the first content item and wraps it as a thumbnail. It turns the
 * category's subcategories into section items sorted by a fixed order. Selection state lives on
 * each section item: MarkSectionAsSelected writes it, and GetCurrentSelectedSection reads back the
 * first selected type.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Solrivik.Model
{
	public class FashionHeaderItem : ObservableObject
	{
		/// <summary>
		/// Sort key for SectionItems. A type missing from this list gets IndexOf -1 and sorts ahead
		/// of Home, and OrderBy is stable, so equal types keep their source order.
		/// </summary>
		private static readonly List<FashionSectionType> orderOfSections = new List<FashionSectionType>
		{
			FashionSectionType.Home, FashionSectionType.News, FashionSectionType.Icons, FashionSectionType.Trends, FashionSectionType.Unknown
		};

		private const string IMAGE_PATH = "image";

		private ThumbnailItem thumbnailImage;
		public ThumbnailItem ThumbnailImage { get => thumbnailImage; set => SetProperty(ref thumbnailImage, value); }

		public bool HasHeaderImage => ThumbnailImage != null;
		public IList<FashionSectionItem> SectionItems { get; }

		public double CurrentScrollX { get; set; }

		public FashionHeaderItem(Header fashionHeader)
		{
			if (fashionHeader == null)
			{
				return;
			}

			string headerImage = fashionHeader.ContentPage?.Content?.FirstOrDefault()?.Content?.ContentFields?
				.FirstOrDefault(c => c != null && c.Path == IMAGE_PATH && c.Media.IsNotNullOrEmpty())?.Media?.FirstOrDefault().Url;
			ThumbnailImage = new ThumbnailItem(RouterUtils.GetGraphQLUrlImage(headerImage));
			// HasHeaderImage is computed from ThumbnailImage, so its change has to be raised by
			// hand.
			OnPropertyChanged(nameof(HasHeaderImage));

			SectionItems = fashionHeader?.Category?.SubCategories?
				.Select(c => new FashionSectionItem(c))?.OrderBy(s => orderOfSections.IndexOf(s.FashionSectionType)).ToList();
		}

		public void MarkSectionAsSelected(FashionSectionType fashionSectionType)
		{
			if (SectionItems == null)
			{
				return;
			}

			foreach (var section in SectionItems)
			{
				// Sets every section of the matching type true and all others false, so several
				// can end up selected if types repeat.
				section.IsSelected = section.FashionSectionType == fashionSectionType;
			}
		}

		public FashionSectionType GetCurrentSelectedSection()
		{
			return SectionItems?.FirstOrDefault(s => s.IsSelected)?.FashionSectionType ?? FashionSectionType.Home;
		}

	}
}
