using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Pages;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.BoostTheChange.Factory
{
    public static class PageTrackFactory
    {
        /// <summary>
        /// Prefixed to every path built from a page type.
        /// </summary>
        private const string URL_BASE_BOOST_THE_CHANGE = "/btc";

        /// <summary>
        /// The pages whose view is recorded when they appear. Detail pages record their own views
        /// once their content is known, so they are not listed.
        /// </summary>
        private static readonly Dictionary<Type, Func<PageTrack>> pageTracksByType = new Dictionary<Type, Func<PageTrack>>()
        {
            { typeof(BCHomePage), () => CreatePageTrack(PathConstants.HOME, TitleConstants.HOME) },
            { typeof(BCExplorePage), () => CreatePageTrack(PathConstants.EXPLORE, TitleConstants.EXPLORE) },
            { typeof(BCSearchPage), () => CreatePageTrack(PathConstants.SEARCH, TitleConstants.SEARCH) },
            { typeof(BCProjectsPage), () => CreatePageTrack(PathConstants.PROJECTS, TitleConstants.PROJECTS) },
            { typeof(BCObservationCategoryPage), () => CreatePageTrack(PathConstants.OBSERVATION_CATEGORY, TitleConstants.OBSERVATION_CATEGORY) },
            { typeof(BCOnBoardingPage), () => CreatePageTrack(PathConstants.ONBOARDING, TitleConstants.ONBOARDING) }
        };

        internal static class PathConstants
        {
            public const string HOME = "/home";
            public const string EXPLORE = "/explore";
            public const string SEARCH = "/search";
            public const string PROJECTS = "/projects";
            public const string OBSERVATION_CATEGORY = "/observation/category";
            public const string ONBOARDING = "/onboarding";
        }

        internal static class TitleConstants
        {
            public const string HOME = "BoostTheChange: Home";
            public const string EXPLORE = "BoostTheChange: Explore";
            public const string SEARCH = "BoostTheChange: Search";
            public const string PROJECTS = "BoostTheChange: Projects";
            public const string OBSERVATION_CATEGORY = "BoostTheChange: Observation Category";
            public const string ONBOARDING = "BoostTheChange: Onboarding";
        }

        /// <summary>
        /// Null for a page type that is not listed. Each parameter is appended as a path segment.
        /// </summary>
        public static PageTrack CreateBCPageTrack(Page page, params string[] parameters)
        {
            if (page == null || !pageTracksByType.TryGetValue(page.GetType(), out Func<PageTrack> creatableFunc))
            {
                return null;
            }

            PageTrack pageTrack = creatableFunc();
            if (parameters != null)
            {
                pageTrack.Url = parameters.Aggregate(pageTrack.Url, (a, b) => a + "/" + b);
            }
            return pageTrack;
        }

        /// <summary>
        /// Records a view of the given path (already starting with "/btc") and title; each
        /// parameter is appended as a path segment.
        /// </summary>
        public static void SetAnalyticsPageView(string path, string title, params string[] parameters)
        {
            if (parameters != null)
            {
                path = parameters.Aggregate(path, (a, b) => a + "/" + b);
            }
            GoogleAnalyticsService.SetAnalyticsPageView(new PageTrack(path, title));
        }

        private static PageTrack CreatePageTrack(string path, string title)
        {
            return new PageTrack(URL_BASE_BOOST_THE_CHANGE + path, title);
        }
    }
}
