/*
 * Models one entry of a menu tree, built either by JSON deserialization or by the constructor,
 * which derives navigation flags and routes from an option list. Fields copied from a
 * NavigationProperties in the constructor are copied back into a new one by
 * ToNavigationProperties, with OrientationMode stored as a string and converted back there.
 * Equality compares most navigation fields plus the submenu tree recursively, while hashing uses
 * only Id. IconUrl, Submenu and IsSelected go through SetProperty, so observers can follow changes
 * to them.
 */
namespace Brarovo.Solrivik.Service.Model
{
	using System.Collections.Generic;
	using System.Linq;

	using Brarovo.Solrivik.Comun.Model;
	using Brarovo.Solrivik.Comun.Services;
	using Brarovo.Solrivik.Comun.Utils;
	using Brarovo.Solrivik.Service.Utils;

	using Newtonsoft.Json;

	using static Brarovo.Solrivik.Comun.Utils.RouterUtils;

	public class InetMenu : ObservableObject, System.IEquatable<InetMenu>
	{
		string url;

		string iconUrl;

		[JsonProperty("pageType")]
		public MenuPageType PageType { get; set; }

		[JsonProperty("orientation")]
		public bool Orientation { get; set; }

		[JsonProperty("orientationmode")]
		public string OrientationMode { get; set; }

		[JsonProperty("webview")]
		public bool Webview { get; set; }

		[JsonProperty("icon")]
		public long Icon { get; set; }

		[JsonProperty("url")]
		public string Url
		{
			get { return url; }
			set
			{
				// The first non-empty value assigned, whether from JSON or code, is kept in
				// OriginalUrl, and later assignments change only url.
				if (string.IsNullOrEmpty(OriginalUrl))
				{
					OriginalUrl = value;
				}
				url = value;
			}
		}

		[JsonProperty("routeMobile")]
		public string Route { get; set; }

		[JsonProperty("pin")]
		public bool Pin { get; set; }

		[JsonProperty("parentLayoutId")]
		public long ParentLayoutId { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("id")]
		public long Id { get; set; }

		[JsonProperty("external")]
		public bool External { get; set; }

		[JsonProperty("downloadinet")]
		public bool Download { get; set; }

		[JsonProperty("basicauthinet")]
		public bool IsBasicAuth { get; set; }

		public bool Internal { get; set; }

		public string OriginalUrl;

		/// <summary>
		/// Hidden only when Route is exactly "/profile"; a null or any other route is visible.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return !(Route == "/profile");
			}

		}

		public string IconUrl
		{
			get
			{
				return iconUrl;
			}
			set
			{
				SetProperty(ref iconUrl, value);
			}
		}

		public string InetGecoId;

		public string SourceRoute;

		public bool IsFictitious { get; set; }

		public bool IsFirstMenuHome { get; set; }

		public bool Priority { get; set; }

		List<InetMenu> submenu;
		public List<InetMenu> Submenu
		{
			get
			{
				return submenu;
			}
			set
			{
				SetProperty(ref submenu, value);
			}
		}

		public List<Option> Options { get; set; }

		private bool isSelected;

		public bool IsSelected
		{
			get { return isSelected; }
			set
			{
				SetProperty(ref isSelected, value);
			}
		}
		public string SiteId;

		public string StructureId;

		public string ContentPillStructureId;

		public string CategorySectionId;

		public string PageIdTop;

		public string PageIdBottom;

		public string ImageHeader;

		public string IconPush;

		public string RouteGA;

		public string ShowBack;

		/// <summary>
		/// Used when deserializing from JSON, where the Url setter fills OriginalUrl on first
		/// assignment.
		/// </summary>
		public InetMenu() { }

		public InetMenu(string id, string name, string route, List<InetMenu> submenu, List<Option> options, string icon, MenuPageType pageType, bool hasChildren)
		{
			InetGecoId = id;
			Name = name;
			PageType = pageType;

			// A leaf Page builds its own route from the id, e.g. id "42" gives "/inetpage/42/"
			// followed by SiteHeadersGlobals.InetValue; other entries keep the supplied route.
			if (!hasChildren && PageType.Equals(MenuPageType.Page))
			{
				Route = "/inetpage" + "/" + InetGecoId + "/" + SiteHeadersGlobals.InetValue;
			}
			else
			{
				Route = route;
			}

			if (options != null)
			{
				Options = options;

				// ToDictionary throws if two options share a key, so option keys are expected to
				// be unique.
				NavigationProperties navigationProperties = NavigationPropertiesUtils.GetNavigationPropertiesFromParameters(options.ToDictionary(option => option.Key, option => option.Value));
				External = navigationProperties.IsExternalWebview;
				Internal = navigationProperties.IsInternalWebview;
				Orientation = navigationProperties.OrientationIsUnlocked;
				Pin = navigationProperties.PinIsRequired;
				Download = navigationProperties.IsDownload;
				// Kept as the enum's name so it serializes as text; ToNavigationProperties
				// converts it back with ConvertOrientationMode.
				OrientationMode = navigationProperties.OrientationMode.ToString();
				IsBasicAuth = navigationProperties.IsBasicAuth;
				SiteId = navigationProperties.SiteId;
				StructureId = navigationProperties.StructureId;
				ContentPillStructureId = navigationProperties.ContentPillStructureId;
				CategorySectionId = navigationProperties.CategorySectionId;
				PageIdTop = navigationProperties.PageIdTop;
				PageIdBottom = navigationProperties.PageIdBottom;
				ImageHeader = navigationProperties.ImageHeader;
				IconPush = navigationProperties.IconPush;
				RouteGA = navigationProperties.RouteGA;
				ShowBack = navigationProperties.ShowBack;

			}

			// A route counts as native when it starts with one of the listed portal hosts, with
			// the configured inetmobileKey value, or with "http", which covers any absolute http
			// or https URL.
			bool isNativeMenu = Route.StartsWith("https://inet-mobile.portal.example")
				|| Route.StartsWith("https://inet-mobile-cn.portal.example")
				|| Route.StartsWith((string)((Dictionary<string, object>)ConfigurationFacade.Configuration.General)["inetmobileKey"])
				|| Route.StartsWith("http")
				|| Route.StartsWith("https");

			// Relative routes for internal webviews get the base URL prepended, e.g. "/news"
			// becomes GetBaseUrl() + "/news"; absolute ones are left as they are.
			if (Internal && !isNativeMenu)
			{
				Route = GetBaseUrl() + Route;
			}

			// An entry routed to "/articles" starts out selected.
			if (Route.IsNotNullOrEmpty() && Route.IsEqual("/articles"))
			{
				this.IsSelected = true;
			}

			Submenu = submenu;
			// A null icon yields an empty IconUrl; otherwise the id is turned into an image URL
			// with app_64 as the error image.
			this.IconUrl = icon == null
				? string.Empty
				: icon.GetGraphQLUrlImage(ErrorImageEnum.app_64);
			// The Url setter runs first and may fill OriginalUrl, then OriginalUrl is assigned the
			// same mapped route, so both end equal even if OriginalUrl was already set.
			this.OriginalUrl = this.Url = NameGAMapper(Route);
		}

		/// <summary>
		/// Newtonsoft writes public properties and fields; the private url and iconUrl appear
		/// through Url and IconUrl.
		/// </summary>
		public string ToJson()
		{
			return JsonConvert.SerializeObject(this);
		}

		public NavigationProperties ToNavigationProperties(bool isComingFromPriorityMenu = false)
		{
			// Route is overwritten with the resolved route as a side effect, so later Equals calls
			// and serialization see the new value.
			string routeMenu = NavigateRouteUtils.GetRoute(this);

			Route = routeMenu;

			return new NavigationProperties(this)
			{
				Id = Id,
				PinIsRequired = Pin,
				OrientationIsUnlocked = Orientation,
				Route = routeMenu,
				SourceRoute = SourceRoute,
				Title = Name,
				IsInternalWebview = Internal,
				IsExternalWebview = External,
				IsComingFromHomePriorityMenu = isComingFromPriorityMenu,
				IsDownload = Download,
				OrientationMode = DeviceOrientationService.ConvertOrientationMode(OrientationMode),
				IsBasicAuth = IsBasicAuth,
				SiteId = SiteId,
				StructureId = StructureId,
				ContentPillStructureId = ContentPillStructureId,
				CategorySectionId = CategorySectionId,
				PageIdTop = PageIdTop,
				PageIdBottom = PageIdBottom,
				ImageHeader = ImageHeader,
				IconPush = IconPush,
				RouteGA = RouteGA,
				ShowBack = ShowBack,
				PageType = PageType,
			};
		}

		public bool Equals(InetMenu other)
		{
			if (other is null)
			{
				return false;
			}

			// Optimization for a common success case.
			if (ReferenceEquals(this, other))
			{
				return true;
			}

			// Submenus match only when both are empty or null, or both are non-empty with equal entries in
			// the same order. This compares sub-entries recursively.
			bool subMenuIsTheSame = false;
			if (this.Submenu?.Count > 0)
			{
				if (other.Submenu?.Count > 0)
				{
					subMenuIsTheSame = this.Submenu.SequenceEqual(other.Submenu);
				}
			}
			else if ((this.Submenu?.Count ?? 0) == 0)
			{
				if ((other.Submenu?.Count ?? 0) == 0)
				{
					subMenuIsTheSame = true;
				}
			}


			// IconUrl, OriginalUrl, IsSelected, Options, InetGecoId, SourceRoute, ParentLayoutId,
			// IsFictitious and IsFirstMenuHome are not compared, so entries differing only in
			// these are equal.
			return (Id == other.Id) &&
					Route == other.Route &&
					Name == other.Name &&
					Icon == other.Icon &&
					Url == other.Url &&
					Orientation == other.Orientation &&
					Webview == other.Webview &&
					Pin == other.Pin &&
					External == other.External &&
					Internal == other.Internal &&
					Priority == other.Priority &&
					PageType == other.PageType &&
					IsBasicAuth == other.IsBasicAuth &&
					SiteId == other.SiteId &&
					StructureId == other.StructureId &&
					ContentPillStructureId == other.ContentPillStructureId &&
					CategorySectionId == other.CategorySectionId &&
					PageIdTop == other.PageIdTop &&
					PageIdBottom == other.PageIdBottom &&
					ImageHeader == other.ImageHeader &&
					RouteGA == other.RouteGA &&
					ShowBack == other.ShowBack &&
					IconPush == other.IconPush &&
					Download == other.Download &&
					OrientationMode == other.OrientationMode &&
					subMenuIsTheSame;
		}

		public override bool Equals(object obj)
		{
			if (obj is null)
			{
				return false;
			}

			// Optimization for a common success case.
			if (ReferenceEquals(this, obj))
			{
				return true;
			}

			// If run-time types are not exactly the same, return false.
			if (obj.GetType() != this.GetType())
			{
				return false;
			}

			// Return true if the fields match.
			return Equals((InetMenu)obj);
		}

		/// <summary>
		/// Hashing only Id stays consistent with Equals, since equal entries must share Id; entries
		/// with the same Id but other differences just collide.
		/// </summary>
		public override int GetHashCode()
		{
			return Id.GetHashCode();
		}
	}
}
