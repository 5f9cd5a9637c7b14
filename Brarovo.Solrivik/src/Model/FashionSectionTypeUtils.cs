/*
 * Maps a category id to a FashionSectionType by comparing it against four ids read from the
 * Fashion configuration. The comparisons run in order and the first match wins. An id that matches
 * none, including null, gives Unknown. Configuration.Fashion must be a Dictionary<string, object>,
 * and each looked-up key must exist and hold a string, or the cast or lookup throws.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Model
{
    public static class FashionSectionTypeUtils
    {
	    public const string HOME_GA = "home";
	    public const string NEWS_GA = "news";
	    public const string ICONS_GA = "icon";
	    public const string TRENDS_GA = "hashtag";

	    public static FashionSectionType GetFashionSectionTypeFromId(string id)
        {
            if (id == (string)((Dictionary<string, object>)ConfigurationFacade.Configuration.Fashion)["homeSectionId"])
            {
                return  FashionSectionType.Home;
            }

            if (id == (string)((Dictionary<string, object>)ConfigurationFacade.Configuration.Fashion)["newsSectionId"])
            {
                return  FashionSectionType.News;
            }

            if (id == (string)((Dictionary<string, object>)ConfigurationFacade.Configuration.Fashion)["iconsSectionId"])
            {
                return  FashionSectionType.Icons;
            }

            if (id == (string)((Dictionary<string, object>)ConfigurationFacade.Configuration.Fashion)["trendsSectionId"])
            {
                return  FashionSectionType.Trends;
            }
            return  FashionSectionType.Unknown;
        }
    }
}
