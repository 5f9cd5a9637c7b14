/*
 * Builds a PageTrack (a URL under "/weshare" plus a title) for a WeShare Xamarin.Forms page.
 * CreateWeSharePageTrack first looks up the page's exact runtime type in a table of fixed
 * path/title pairs and appends any extra parameters as path segments. If the table has no entry,
 * it falls back to four page types whose URL depends on their own state or on WSRootPage. Any
 * other page type yields null. CreateAdvertisementDetailPageTrack is a separate entry point for
 * carpooling advert details, keyed by an id rather than a page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.WeShare.Pages;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.Factory
{
    public static class PageTrackFactory
    {
        private const string URL_BASE_WESHARE = "/weshare";

        /// <summary>
        /// Keys are matched against page.GetType(), so a subclass of a listed page finds no entry.
        /// Each call runs the stored delegate, which builds a new PageTrack, so callers can change
        /// Url without affecting later results.
        /// </summary>
        private static Dictionary<Type, Func<PageTrack>> pageTracksByType = new Dictionary<Type, Func<PageTrack>>()
        {
            { typeof(WSShareCarPage), () => CreatePageTrack(PathConstants.WESHARE_CARPOOLING_HOME, TitleConstants.WESHARE_CARPOOLING_HOME) },
            { typeof(WSShareCarResultsPage), () => CreatePageTrack(PathConstants.WESHARE_CARPOOLING_SEARCH, TitleConstants.WESHARE_CARPOOLING_SEARCH) },
            { typeof(WSExpressTripSearchPage), () => CreatePageTrack(PathConstants.WESHARE_CARPOOLING_HOME_EXPRESS, TitleConstants.WESHARE_CARPOOLING_HOME_EXPRESS) },
            { typeof(WSExpressTripResultsListPage), () => CreatePageTrack(PathConstants.WESHARE_CARPOOLING_SEARCH_EXPRESS, TitleConstants.WESHARE_CARPOOLING_SEARCH_EXPRESS) },
            { typeof(WSNextTripsPage), () => CreatePageTrack(PathConstants.WESHARE_CARPOOLING_MY_AREA, TitleConstants.WESHARE_CARPOOLING_MY_AREA) },
            { typeof(WSShareActivityPage), () => CreatePageTrack(PathConstants.WESHARE_ACTIVITY_HOME, TitleConstants.WESHARE_ACTIVITY_HOME) },
            { typeof(WSActivityResultsDetailPage), () => CreatePageTrack(PathConstants.WESHARE_ACTIVITY_ADVERTISEMENT_DETAIL, TitleConstants.WESHARE_ACTIVITY_ADVERTISEMENT_DETAIL) },
            { typeof(WSMyAreaPage), () => CreatePageTrack(PathConstants.WESHARE_ACTIVITY_MY_AREA, TitleConstants.WESHARE_ACTIVITY_MY_AREA) }
        };

        /// <summary>
        /// Paths are relative to URL_BASE_WESHARE and start with "/". Paths ending in "/"
        /// (advertisement detail and edition) expect an id appended directly after them.
        /// </summary>
        internal static class PathConstants
        {
            public const string WESHARE_CARPOOLING_HOME = "/car";
            public const string WESHARE_CARPOOLING_SEARCH = "/car/search";
            public const string WESHARE_CARPOOLING_HOME_EXPRESS = "/car/express";
            public const string WESHARE_CARPOOLING_SEARCH_EXPRESS = "/car/express/search";
            public const string WESHARE_CARPOOLING_ADVERTISEMENT_DETAIL = "/car/advertisement/";
            public const string WESHARE_CARPOOLING_ADVERTISEMENT_PUBLISH = "/car/create";
            public const string WESHARE_CARPOOLING_ADVERTISEMENT_EDITION = "/car/edit/";
            public const string WESHARE_CARPOOLING_MY_AREA = "/car/myarea";
            public const string WESHARE_CARPOOLING_PROFILE = "/car/profile";
            public const string WESHARE_ACTIVITY_HOME = "/activities";
            public const string WESHARE_ACTIVITY_SEARCH = "/activities/search";
            public const string WESHARE_ACTIVITY_SEARCH_ONLINE = "/activities/online/search";
            public const string WESHARE_ACTIVITY_ADVERTISEMENT_DETAIL = "/activities/advertisement/";
            public const string WESHARE_ACTIVITY_ADVERTISEMENT_PUBLISH = "/activities/create";
            public const string WESHARE_ACTIVITY_ADVERTISEMENT_EDITION = "/activities/edit/";
            public const string WESHARE_ACTIVITY_MY_AREA = "/activities/myarea";
            public const string WESHARE_ACTIVITY_PROFILE = "/activities/profile";
        }

        /// <summary>
        /// Each title pairs with the PathConstants member of the same name, and the factory methods
        /// always pass both members of one pair together.
        /// </summary>
        internal static class TitleConstants
        {
            public const string WESHARE_CARPOOLING_HOME = "WeShare: Carpooling - Home";
            public const string WESHARE_CARPOOLING_SEARCH = "WeShare: Carpooling - Búsqueda";
            public const string WESHARE_CARPOOLING_HOME_EXPRESS = "WeShare: Carpooling - Home express";
            public const string WESHARE_CARPOOLING_SEARCH_EXPRESS = "WeShare: Carpooling - Búsqueda express";
            public const string WESHARE_CARPOOLING_ADVERTISEMENT_DETAIL = "WeShare: Carpooling - Detalle anuncio";
            public const string WESHARE_CARPOOLING_ADVERTISEMENT_PUBLISH = "WeShare: Carpooling - Publicación anuncio";
            public const string WESHARE_CARPOOLING_ADVERTISEMENT_EDITION = "WeShare: Carpooling - Edición anuncio";
            public const string WESHARE_CARPOOLING_MY_AREA = "WeShare: Carpooling - Mi area";
            public const string WESHARE_CARPOOLING_PROFILE = "WeShare: Carpooling - Perfil";
            public const string WESHARE_ACTIVITY_HOME = "WeShare: Activities - Home";
            public const string WESHARE_ACTIVITY_SEARCH = "WeShare: Activities - Búsqueda";
            public const string WESHARE_ACTIVITY_SEARCH_ONLINE = "WeShare: Activities - Búsqueda online";
            public const string WESHARE_ACTIVITY_ADVERTISEMENT_DETAIL = "WeShare: Activities - Detalle anuncio";
            public const string WESHARE_ACTIVITY_ADVERTISEMENT_PUBLISH = "WeShare: Activities - Publicación anuncio";
            public const string WESHARE_ACTIVITY_ADVERTISEMENT_EDITION = "WeShare: Activities - Edición anuncio";
            public const string WESHARE_ACTIVITY_MY_AREA = "WeShare: Activities - Mi area";
            public const string WESHARE_ACTIVITY_PROFILE = "WeShare: Activities - Perfil";
        }

        /// <summary>
        /// Calls page.GetType() directly, so a null page throws. Extra parameters are applied only
        /// to tracks built from the type table; the fallback branch ignores them.
        /// </summary>
        public static PageTrack CreateWeSharePageTrack(Page page, params string[] parameters)
        {
            pageTracksByType.TryGetValue(page.GetType(), out Func<PageTrack> creatableFunc);

            PageTrack pageTrak = creatableFunc != null ? creatableFunc() : null;

            if (pageTrak != null && parameters != null)
            {
                // Each parameter becomes one path segment, and a slash is added only when the
                // running URL lacks one. With Url "/weshare/car" and parameters {"a","b"} the
                // result is "/weshare/car/a/b"; with a seed ending in "/", such as
                // "/weshare/activities/advertisement/", and {"42"} it is ".../advertisement/42".
                // An empty array returns the seed unchanged.
                pageTrak.Url = parameters.Aggregate(pageTrak.Url, (a, b) => (a.EndsWith("/") ? a : a + "/") + b);
            }

            if(pageTrak == null)
            {
                // These pages are kept out of the table because their URL depends on the instance
                // (binding context or a flag) or on WSRootPage state. Types are compared exactly,
                // so each cast below succeeds.
                if (page.GetType() == typeof(WSPublishCarTravelPage))
                {
                    pageTrak = CreatePublishCarTravelPageTrack(page as WSPublishCarTravelPage);
                }
                else if (page.GetType() == typeof(WSPublishActivityPage))
                {
                    pageTrak = CreatePublishActivityPageTrack(page as WSPublishActivityPage);
                }
                else if (page.GetType() == typeof(WSProfilePage))
                {
                    pageTrak = CreateProfilePageTrack(page as WSProfilePage);
                }
                else if (page.GetType() == typeof(WSActivityResultsPage))
                {
                    pageTrak = CreateActivityResultsPageTrack(page as WSActivityResultsPage);
                }
            }

            return pageTrak;
        }

        /// <summary>
        /// Every URL produced here goes through this concatenation, so it always starts with
        /// "/weshare".
        /// </summary>
        private static PageTrack CreatePageTrack(string url, string title)
        {
            return new PageTrack(URL_BASE_WESHARE + url, title);
        }

        /// <summary>
        /// Appends the id after the trailing slash of the detail path: id "123" gives
        /// "/weshare/car/advertisement/123". A null or empty id leaves the path ending in "/". Only
        /// the carpooling detail is built here; the activity detail page goes through the type
        /// table.
        /// </summary>
        public static PageTrack CreateAdvertisementDetailPageTrack(string advertisementId)
        {
            PageTrack pageTrack = CreatePageTrack(PathConstants.WESHARE_CARPOOLING_ADVERTISEMENT_DETAIL, TitleConstants.WESHARE_CARPOOLING_ADVERTISEMENT_DETAIL);
            pageTrack.Url = pageTrack.Url + advertisementId;
            return pageTrack;
        }

        private static PageTrack CreatePublishCarTravelPageTrack(WSPublishCarTravelPage publishPage)
        {
            if (publishPage == null) return null;

            string url = PathConstants.WESHARE_CARPOOLING_ADVERTISEMENT_PUBLISH;
            string tag = TitleConstants.WESHARE_CARPOOLING_ADVERTISEMENT_PUBLISH;

            // A non-empty origin Id means an existing advert is being edited. For example, Id "7"
            // gives "/weshare/car/edit/7" with the edition title. A null origin or an empty Id
            // keeps the publish path "/weshare/car/create". BindingContext itself is dereferenced
            // without a null check.
            if (!string.IsNullOrEmpty(publishPage.BindingContext.ShareCarItemOrigin?.Id))
            {
                url = PathConstants.WESHARE_CARPOOLING_ADVERTISEMENT_EDITION + publishPage.BindingContext.ShareCarItemOrigin.Id;
                tag = TitleConstants.WESHARE_CARPOOLING_ADVERTISEMENT_EDITION;
            }

            return CreatePageTrack(url, tag);
        }

        private static PageTrack CreatePublishActivityPageTrack(WSPublishActivityPage publishPage)
        {
            if (publishPage == null) return null;

            string url = PathConstants.WESHARE_ACTIVITY_ADVERTISEMENT_PUBLISH;
            string tag = TitleConstants.WESHARE_ACTIVITY_ADVERTISEMENT_PUBLISH;

            // Same publish-or-edit choice as the carpooling method, keyed on ActivityItemOrigin:
            // Id "7" gives "/weshare/activities/edit/7"; otherwise the path is
            // "/weshare/activities/create".
            if (!string.IsNullOrEmpty(publishPage.BindingContext.ActivityItemOrigin?.Id))
            {
                url = PathConstants.WESHARE_ACTIVITY_ADVERTISEMENT_EDITION + publishPage.BindingContext.ActivityItemOrigin.Id;
                tag = TitleConstants.WESHARE_ACTIVITY_ADVERTISEMENT_EDITION;
            }

            return CreatePageTrack(url, tag);
        }

        private static PageTrack CreateProfilePageTrack(WSProfilePage profilePage)
        {
            if (profilePage == null) return null;

            string url = PathConstants.WESHARE_CARPOOLING_PROFILE;
            string tag = TitleConstants.WESHARE_CARPOOLING_PROFILE;

            // WSProfilePage has no state of its own deciding the section, so the result depends on
            // the static WSRootPage.IsInActivity() at the moment of the call. The carpooling
            // profile is the default.
            if (WSRootPage.IsInActivity())
            {
                url = PathConstants.WESHARE_ACTIVITY_PROFILE;
                tag = TitleConstants.WESHARE_ACTIVITY_PROFILE;
            }

            return CreatePageTrack(url, tag);
        }

        private static PageTrack CreateActivityResultsPageTrack(WSActivityResultsPage activityResultsPage)
        {
            if (activityResultsPage == null) return null;

            string url;
            string tag;

            // The page's IsOnlineActivity flag chooses between "/weshare/activities/online/search"
            // and "/weshare/activities/search". Both branches assign url and tag, so they are
            // always set before use.
            if (activityResultsPage.IsOnlineActivity)
            {
                url = PathConstants.WESHARE_ACTIVITY_SEARCH_ONLINE;
                tag = TitleConstants.WESHARE_ACTIVITY_SEARCH_ONLINE;
            }
            else
            {
                url = PathConstants.WESHARE_ACTIVITY_SEARCH;
                tag = TitleConstants.WESHARE_ACTIVITY_SEARCH;
            }

            return CreatePageTrack(url, tag);
        }
    }
}
