/*
 * Builds one summary card from a group of content fields, keyed by each field's Path. "image"
 * gives the background URL, "title" and "pretitle" give the texts, and "link" gives the route plus
 * a detail object made by FashionFactory from that route. Fields with other paths are ignored. A
 * repeated path overwrites the earlier value.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Factory;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Solrivik.Model
{
	public class FashionSummaryItem
	{
		private const string IMAGE_PATH = "image";
		private const string TITLE_PATH = "title";
		private const string PRETITLE_PATH = "pretitle";
		private const string LINK_PATH = "link";

		public string Title { get; }
		public string Subtitle { get; }
		public string Image { get; }
		public string BackgroundImage { get; }
		public string Route { get; }

		public FashionDetailBase FashionDetailBase { get; }

		public bool IsLoadingFashionDetail { get; set; }
		public bool FashionDetailIsFullLoaded { get; set; }

		public FashionSummaryItem(IEnumerable<ContentField> contentFields, string image)
		{
			// A null or empty group returns here, leaving every property, including Image, null.
			if (contentFields.IsNullOrEmpty())
			{
				return;
			}

			Image = image;

			foreach (var c in contentFields)
			{
				// A null field yields a null path, which matches no case and is skipped.
				switch (c?.Path)
				{
					case IMAGE_PATH:
						var media = c.Media?.FirstOrDefault()?.Url;
						BackgroundImage = RouterUtils.GetGraphQLUrlImage(media);
						break;
					case TITLE_PATH:
						var title = c.Value?.FirstOrDefault();
						Title = title;
						break;
					case PRETITLE_PATH:
						// The pretitle is stored uppercased with invariant culture, for example
						// "new in" becomes "NEW IN".
						var subtitle = c.Value?.FirstOrDefault()?.ToUpperInvariant();
						Subtitle = subtitle;
						break;
					case LINK_PATH:
						var route = c.Value?.FirstOrDefault();
						Route = route;
						FashionDetailBase = FashionFactory.CreateFashionDetail(Route);
						break;
				}
			}
		}
	}
}
