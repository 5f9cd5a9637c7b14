/*
 * Turns a fashion detail kind into its matching detail view model or paginated request, and turns
 * a navigation route into a detail item keyed by its friendly URL. The news, trend and icon item
 * types are the shared vocabulary across all three methods.
 */
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.ViewModels;
using System;

namespace Brarovo.Solrivik.Factory
{
    public static class FashionFactory
    {
        /// <summary>
        /// The content is wrapped in the item subclass for the given kind, and the view model
        /// carries the friendly URL alongside it; any kind outside the three cases returns default.
        /// </summary>
        public static FashionDetailViewModel CreateFashionDetailViewModel(ArticleContent fashionContent, FashionDetailType fashionDetailType, string friendlyUrl)
        {
            switch (fashionDetailType)
            {
                case FashionDetailType.Icon:
                    return new FashionDetailViewModel(new FashionIconItem(fashionContent), friendlyUrl);                
                case FashionDetailType.Trend:
                    return new FashionDetailViewModel(new FashionTrendItem(fashionContent), friendlyUrl);
                case FashionDetailType.News:
                    return new FashionDetailViewModel(new FashionNewsItem(fashionContent), friendlyUrl);
                default:
                    return default;
            }
        }

        /// <summary>
        /// Each kind maps to its own request factory; an unlisted kind returns default.
        /// </summary>
        public static FashionDetailsPaginatedRequest CreateFashionDetailsPaginatedRequest(FashionDetailType fashionDetailType)
        {
            switch (fashionDetailType)
            {
                case FashionDetailType.Icon:
                    return FashionDetailsPaginatedRequest.CreateForIcon();
                case FashionDetailType.Trend:
                    return FashionDetailsPaginatedRequest.CreateForTrend();
                case FashionDetailType.News:
                    return FashionDetailsPaginatedRequest.CreateForNews();
                default:
                    return default;
            }
        }

        public static FashionDetailBase CreateFashionDetail(string navigationRoute)
        {
            if (string.IsNullOrEmpty(navigationRoute))
            {
                return null;
            }

            // A leading slash yields an empty first segment, so "/fashionworld/news/summer-looks"
            // splits into "", "fashionworld", "news", "summer-looks", and index 3 is the friendly
            // URL.
            var routes = navigationRoute.Split('/');
            if (routes.Length < 4)
            {
                return null;
            }

            var friendlyUrl = routes[3];

            FashionDetailBase fashionDetailBase = null;
            // These are plain prefix checks, so "/fashionworld/newsletter/a" also counts as news.
            // None of the three prefixes starts another, so at most one matches.
            if (navigationRoute.StartsWith("/fashionworld/news", StringComparison.CurrentCultureIgnoreCase))
            {
                fashionDetailBase = new FashionNewsItem(friendlyUrl);
            }
            if (navigationRoute.StartsWith("/fashionworld/hashtag", StringComparison.CurrentCultureIgnoreCase))
            {
                // Hashtag routes produce a trend item.
                fashionDetailBase = new FashionTrendItem(friendlyUrl);
            }
            if (navigationRoute.StartsWith("/fashionworld/icon", StringComparison.CurrentCultureIgnoreCase))
            {
                fashionDetailBase = new FashionIconItem(friendlyUrl);
            }

            // Null when no prefix matched.
            return fashionDetailBase;
        }
    }
}
