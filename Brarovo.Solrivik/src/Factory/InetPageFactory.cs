/*
 * Matches a navigation route in two separate if-chains. OpenAreaAsync returns true once it has
 * started or finished an area or session action, and false for any other route. CreatePageAsync
 * builds a page with a new view model, or gives null. Every test goes through IsRoute, which drops
 * the query, ignores case and also accepts sub-routes, so in each chain a route that lies under
 * another must be tested before it. The parameters after a base route come from GetRouteParameter
 * or SubRouteSegments. ChangemakerFactory, ZDTFactory, FashionFactory and InStoriesPageFactory
 * build the pages of some routes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Factory;
using Brarovo.Solrivik.InStories.Pages;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Pages;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.ViewModels;
using Brarovo.Solrivik.ViewModels.JoinLife;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Factory
{
    /// <summary>
    /// Turns a route (NavigationProperties) into what it opens: the routes of the app's areas and
    /// session (OpenAreaAsync), or the INET page of the route (CreatePageAsync). The routes are
    /// those of RoutesConstants and Constants.
    /// </summary>
    public static class InetPageFactory
    {
        /// <summary>
        /// Opens the routes that are not a page of the INET stack: the session and the other
        /// areas. False when the route is none of them.
        /// </summary>
        public static Task<bool> OpenAreaAsync(NavigationProperties navigationProperties)
        {
            var route = navigationProperties.Route;

            // Logout is posted to the main thread and true is returned at once, without waiting
            // for the logout to finish.
            if (IsRoute(route, RoutesConstants.LOGOUT_ROUTE))
            {
                Device.BeginInvokeOnMainThread(App.CurrentApp.Logout);
                return Task.FromResult(true);
            }

            if (IsRoute(route, RoutesConstants.HOME_ROUTE))
            {
                // OpenInetHome is not awaited; the route counts as handled as soon as the call
                // returns.
                Facades.Get<IPageService>().OpenInetHome();
                return Task.FromResult(true);
            }

            if (RoutesConstants.IsTablon(route))
            {
                // OpenAsync awaits the area task, so an exception thrown while opening the area
                // surfaces through the returned task.
                return OpenAsync(Facades.Get<IPageService>().OpenTablonAsync());
            }

            if (IsRoute(route, RoutesConstants.BOOSTTHECHANGE_ROUTE) || IsRoute(route, RoutesConstants.BOOSTTHECHANGE_LONG_ROUTE))
            {
                // When the route matches the short base, that base is used to cut the segments;
                // otherwise only the long one can have matched.
                var baseRoute = IsRoute(route, RoutesConstants.BOOSTTHECHANGE_ROUTE) ? RoutesConstants.BOOSTTHECHANGE_ROUTE : RoutesConstants.BOOSTTHECHANGE_LONG_ROUTE;
                // A route of the form base + "/a/b" gives the segments "a" and "b": the first
                // picks the page type in the switch, and the second becomes its parameter.
                var segments = SubRouteSegments(route, baseRoute);
                var param = segments.Length > 1 ? segments[1] : null;
                // An unknown first segment, or none at all, opens the home page type. It still
                // passes the second segment as a parameter when there is one.
                switch (segments.Length > 0 ? segments[0] : string.Empty)
                {
                    case RoutesConstants.BOOSTTHECHANGE_EXPLORE_ROUTE:
                        return OpenAsync(Facades.Get<IPageService>().OpenBoostTheChangeAsync(BoostTheChangePageType.EXPLORE, param));
                    case RoutesConstants.BOOSTTHECHANGE_ACTIVITY_ROUTE:
                        return OpenAsync(Facades.Get<IPageService>().OpenBoostTheChangeAsync(BoostTheChangePageType.ACTIVITY, param));
                    case RoutesConstants.BOOSTTHECHANGE_NOTIFICATIONS_ROUTE:
                        return OpenAsync(Facades.Get<IPageService>().OpenBoostTheChangeAsync(BoostTheChangePageType.NOTIFICATIONS, param));
                    case RoutesConstants.BOOSTTHECHANGE_OBSERVATION_ROUTE:
                        return OpenAsync(Facades.Get<IPageService>().OpenBoostTheChangeAsync(BoostTheChangePageType.OBSERVATION_DETAIL, param));
                    case RoutesConstants.BOOSTTHECHANGE_IDEA_ROUTE:
                        return OpenAsync(Facades.Get<IPageService>().OpenBoostTheChangeAsync(BoostTheChangePageType.IDEA_DETAIL, param));
                    case RoutesConstants.BOOSTTHECHANGE_PROJECTS_ROUTE:
                        return OpenAsync(Facades.Get<IPageService>().OpenBoostTheChangeAsync(BoostTheChangePageType.PROJECT, param));
                    case RoutesConstants.BOOSTTHECHANGE_PROJECT_ROUTE:
                        return OpenAsync(Facades.Get<IPageService>().OpenBoostTheChangeAsync(BoostTheChangePageType.PROJECT_DETAIL, param));
                    case RoutesConstants.BOOSTTHECHANGE_PARTICIPATION_ROUTE:
                        return OpenAsync(Facades.Get<IPageService>().OpenBoostTheChangeAsync(BoostTheChangePageType.PARTICIPATION_DETAIL, param));
                    default:
                        return OpenAsync(Facades.Get<IPageService>().OpenBoostTheChangeAsync(BoostTheChangePageType.HOME, param));
                }
            }

            if (IsRoute(route, RoutesConstants.IN_STORIES_ROUTE))
            {
                var segments = SubRouteSegments(route, RoutesConstants.IN_STORIES_ROUTE);
                // The parameter keeps its own slashes ("/instories/shareImage/content://..."), as InStoriesPageFactory reads it.
                var param = segments.Length > 1 ? string.Join("/", route.Split('?', '&')[0].Split('/').Skip(3)) : null;
                // An unknown or missing first segment leaves the feed page type.
                var pageType = InStoriesPageType.FEED;
                switch (segments.Length > 0 ? segments[0] : string.Empty)
                {
                    case RoutesConstants.INSTORIES_SEARCH_ROUTE:
                        pageType = InStoriesPageType.SEARCH;
                        break;
                    case RoutesConstants.INSTORIES_PROFILE_ROUTE:
                        pageType = InStoriesPageType.PROFILE;
                        break;
                    case RoutesConstants.INSTORIES_DETAIL_FEED_ROUTE:
                        pageType = InStoriesPageType.DETAIL_FEED;
                        break;
                    case RoutesConstants.INSTORIES_SHARE_IMAGE_ROUTE:
                        pageType = InStoriesPageType.FILTER_PHOTO;
                        break;
                    case RoutesConstants.INSTORIES_HASHTAG_FEED_ROUTE:
                    // These three pages are pushed on top of the feed through
                    // OpenInStoriesPageAsync, which gets the path without its query.
                    case RoutesConstants.INSTORIES_EXPORT_DATA_ROUTE:
                    case RoutesConstants.INSTORIES_ACCEPTED_LEGAL_ADVICES_ROUTE:
                        return OpenAsync(OpenInStoriesPageAsync(navigationProperties.Title, route.Split('?', '&')[0]));
                }
                // The full route, query included, goes to the InStories page service along with
                // the page type and the param cut above.
                return OpenAsync(Facades.Get<IPageService>().OpenInStoriesAsync(pageType, navigationProperties.Title, route, false, param));
            }

            if (IsRoute(route, RoutesConstants.WESHARE_ROUTE))
            {
                var pageType = WeSharePageType.HOME;
                string parameters = null;
                // The order of this chain matters: IsRoute also matches sub-routes, so a route
                // tested later never wins over an earlier one that it lies under.
                if (IsRoute(route, RoutesConstants.WESHARE_SHARE_CAR_DETAIL_ROUTE))
                {
                    pageType = WeSharePageType.SHARE_CAR_DETAIL;
                    // Only the two detail page types get a parameter: the first segment after
                    // their base, or null when there is none.
                    parameters = SubRouteSegments(route, RoutesConstants.WESHARE_SHARE_CAR_DETAIL_ROUTE).FirstOrDefault();
                }
                else if (IsRoute(route, RoutesConstants.WESHARE_SHARE_CAR_EXPRESS_ROUTE))
                {
                    pageType = WeSharePageType.SHARE_CAR_EXPRESS;
                }
                else if (IsRoute(route, RoutesConstants.WESHARE_SHARE_CAR_MY_AREA_ROUTE))
                {
                    pageType = WeSharePageType.SHARE_CAR_MY_AREA;
                }
                else if (IsRoute(route, RoutesConstants.WESHARE_SHARE_CAR_PROFILE_ROUTE) || IsRoute(route, RoutesConstants.WESHARE_SHARE_ACTIVITY_PROFILE_ROUTE))
                {
                    pageType = WeSharePageType.PROFILE;
                }
                else if (IsRoute(route, RoutesConstants.WESHARE_SHARE_CAR_ROUTE))
                {
                    pageType = WeSharePageType.SHARE_CAR_HOME;
                }
                else if (IsRoute(route, RoutesConstants.WESHARE_SHARE_ACTIVITY_DETAIL_ROUTE))
                {
                    pageType = WeSharePageType.SHARE_ACTIVITY_DETAIL;
                    parameters = SubRouteSegments(route, RoutesConstants.WESHARE_SHARE_ACTIVITY_DETAIL_ROUTE).FirstOrDefault();
                }
                else if (IsRoute(route, RoutesConstants.WESHARE_SHARE_ACTIVITY_ONLINE_ACTIVITY))
                {
                    pageType = WeSharePageType.SHARE_ACTIVITY_ONLINE_EVENTS;
                }
                else if (IsRoute(route, RoutesConstants.WESHARE_SHARE_ACTIVITY_MY_AREA_ROUTE))
                {
                    pageType = WeSharePageType.SHARE_ACTIVITY_MY_AREA;
                }
                else if (IsRoute(route, RoutesConstants.WESHARE_SHARE_ACTIVITY_ROUTE))
                {
                    pageType = WeSharePageType.SHARE_ACTIVITY_HOME;
                }

                // A WeShare route that matches none of the branches opens the home page type, with
                // null parameters.
                return OpenAsync(Facades.Get<IPageService>().OpenWeShareAsync(pageType, parameters, navigationProperties.Title, route));
            }

            // False tells the caller that this method handled nothing for the route.
            return Task.FromResult(false);
        }

        /// <summary>
        /// The path segments after baseRoute ("/btc/observation/12" after "/btc": "observation", "12"),
        /// without the route's options.
        /// </summary>
        static string[] SubRouteSegments(string route, string baseRoute)
        {
            // Example: "/a/b/12/?x=1" against base "/a" gives the path "/a/b/12", then "/b/12",
            // then the segments "b" and "12". The base is cut off by its length alone, so callers
            // first check the route with IsRoute.
            var path = route.Split('?', '&')[0].TrimEnd('/');
            var basePath = baseRoute.TrimEnd('/');
            return path.Length <= basePath.Length
                ? new string[0]
                : path.Substring(basePath.Length).Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Turns the awaited area task into the true result that OpenAreaAsync reports.
        /// </summary>
        static async Task<bool> OpenAsync(Task openArea)
        {
            await openArea;
            return true;
        }

        /// <summary>
        /// A page of InStories that is no tab (hashtag, export data, accepted legal advices): the
        /// feed, then the page of the route pushed on it, as the settings menu pushes them.
        /// </summary>
        static async Task OpenInStoriesPageAsync(string title, string route)
        {
            // The feed has to be opened first, because the next line pushes the route's page onto
            // the current page of the InStories root page. If that page is not a NavigationPage,
            // the cast throws.
            await Facades.Get<IPageService>().OpenInStoriesAsync(InStoriesPageType.FEED, title, route);
            await ((NavigationPage)ISRootPage.CurrentRootPage.BindingContext.CurrentPage).PushAsync(await InStoriesPageFactory.CreateFromRoute(route, title, route));
        }

        /// <summary>
        /// The page of an INET route, with its view model; null when the route has no page.
        /// </summary>
        public static Task<Page> CreatePageAsync(NavigationProperties navigationProperties)
        {
            var route = navigationProperties.Route;
            // Stays null when no branch matches, and CreatePageAsync then returns a null page.
            Page page = null;

            // The first branch whose route matches wins, so a route that lies under another must
            // come before it in this chain.
            if (IsRoute(route, RoutesConstants.LOGIN_ROUTE))
            {
                page = new LoginPage { BindingContext = new LoginViewModel() };
            }
            else if (IsRoute(route, RoutesConstants.LOGIN_FRANCHISEE_ROUTE))
            {
                page = new LoginPage { BindingContext = new LoginViewModel { IsFranchisee = true } };
            }
            else if (IsRoute(route, RoutesConstants.NOTIFICATIONS_ROUTE))
            {
                page = new NotificationsListPage { BindingContext = new NotificationsListViewModel() };
            }
            else if (IsRoute(route, RoutesConstants.MAINTENANCE))
            {
                page = new MaintenancePage { BindingContext = new MaintenanceViewModel() };
            }
            else if (IsRoute(route, RoutesConstants.UPDATE_ROUTE))
            {
                page = new UpdatePage { BindingContext = new UpdateViewModel() };
            }
            else if (IsRoute(route, RoutesConstants.CHANGE_PASSWORD_ROUTE))
            {
                page = new RecoverPassword1Page { BindingContext = new RecoverPassword1ViewModel() };
            }
            else if (IsRoute(route, RoutesConstants.PUBLIC_LOGIN_ROUTE))
            {
                page = new LoginCandidatesPage { BindingContext = new LoginCandidatesViewModel() };
            }
            else if (IsRoute(route, RoutesConstants.PROFILE_ROUTE))
            {
                // The profile page and its binding come from PageFactory instead of being built
                // inline here.
                page = new PageFactory().CreateProfilePage();
            }
            else if (IsRoute(route, RoutesConstants.LANGUAGE_ROUTE))
            {
                page = new LanguagePage { BindingContext = new LanguageViewModel() };
            }
            else if (IsRoute(route, RoutesConstants.LEGAL_ROUTE))
            {
                page = new LegalPage { BindingContext = new LegalViewModel(true, null) };
            }
            else if (IsRoute(route, RoutesConstants.LEGAL_TEXT_ROUTE))
            {
                page = new LegalPage { BindingContext = new LegalViewModel(false, null) };
            }
            else if (IsRoute(route, RoutesConstants.PUBLIC_HOME_ROUTE))
            {
                page = new PublicHomePage { BindingContext = new PublicHomeViewModel() };
            }
            else if (IsRoute(route, RoutesConstants.PUBLIC_NEWS_DETAIL_ROUTE))
            {
                page = new PublicNewsDetailPage { BindingContext = new PublicNewsDetailViewModel(GetRouteParameter(route, RoutesConstants.PUBLIC_NEWS_DETAIL_ROUTE)) };
            }
            else if (IsRoute(route, RoutesConstants.PUBLIC_NEWS_ROUTE))
            {
                page = new PublicNewsPage { BindingContext = new PublicNewsViewModel() };
            }
            else if (IsRoute(route, RoutesConstants.PUBLIC_ABOUTUS_STORES_ROUTE))
            {
                page = new PublicStoresPage { BindingContext = new PublicStoresViewModel() };
            }
            else if (IsRoute(route, RoutesConstants.PUBLIC_ABOUTUS_KNOWUS_ROUTE))
            {
                // TryParse leaves sectionIndex at 0 when the segment is missing or not a number,
                // so such routes open section index 0.
                int.TryParse(GetRouteParameter(route, RoutesConstants.PUBLIC_ABOUTUS_KNOWUS_ROUTE), out var sectionIndex);
                page = new PublicAboutUsDetailPage { BindingContext = new PublicAboutUsDetailViewModel(sectionIndex) };
            }
            else if (IsRoute(route, RoutesConstants.ARTICLES_DETAIL_ROUTE))
            {
                // An id that is missing or not numeric becomes 0.
                long.TryParse(GetRouteParameter(route, RoutesConstants.ARTICLES_DETAIL_ROUTE), out var articleId);
                page = new ArticleDetailPage { BindingContext = new ArticleDetailViewModel { ArticleId = articleId, Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, RoutesConstants.ARTICLES_ROUTE))
            {
                // When OriginalData is not an InetMenuItem, categoryId stays 0 and the class type
                // falls back to the classTypeIdNewsAll entry of the News configuration.
                var menuItem = navigationProperties.OriginalData as InetMenuItem;
                int.TryParse(menuItem?.CategotyId, out var categoryId);
                page = new ArticlesPage { BindingContext = new ArticlesViewModel { Title = navigationProperties.Title, ClassTypeId = menuItem?.ClassTypeId ?? ConfigurationFacade.Configuration.News["classTypeIdNewsAll"].ToString(), CategoryId = categoryId } };
            }
            else if (IsRoute(route, Constants.BOARD_ARTICLE_DETAIL_ROUTE))
            {
                page = new BoardArticlePage { BindingContext = new BoardArticleViewModel(GetRouteParameter(route, Constants.BOARD_ARTICLE_DETAIL_ROUTE)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.BOARD_EVENT_DETAIL_ROUTE))
            {
                page = new BoardEventPage { BindingContext = new BoardEventViewModel(GetRouteParameter(route, Constants.BOARD_EVENT_DETAIL_ROUTE)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.BOARDS_ROUTE))
            {
                page = new BoardsPage { BindingContext = new BoardsViewModel { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.INQUIETOS_DETAIL_ROUTE))
            {
                page = new InquietosDetailPage { BindingContext = new InquietosDetailViewModel(GetRouteParameter(route, Constants.INQUIETOS_DETAIL_ROUTE)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.INQUIETOS_ROUTE))
            {
                page = new InquietosPage { BindingContext = new InquietosViewModel { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, RoutesConstants.FORM_ROUTE))
            {
                page = new FormPage { BindingContext = new FormViewModel(GetRouteParameter(route, RoutesConstants.FORM_ROUTE)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, RoutesConstants.JOURNAL_ARTICLE_DETAIL_ROUTE))
            {
                page = new JournalArticleDetailPage { BindingContext = new JournalArticleDetailViewModel(GetRouteParameter(route, RoutesConstants.JOURNAL_ARTICLE_DETAIL_ROUTE), false) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, RoutesConstants.JOURNAL_COMPONENT_ARTICLE_DETAIL_ROUTE))
            {
                page = new JournalArticleDetailPage { BindingContext = new JournalArticleDetailViewModel(GetRouteParameter(route, RoutesConstants.JOURNAL_COMPONENT_ARTICLE_DETAIL_ROUTE), true) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, RoutesConstants.JOURNAL_HOME_ROUTE + RoutesConstants.JOURNAL_SEARCH))
            {
                // The search route is the journal home route with JOURNAL_SEARCH appended, and
                // like every other route it also matches its sub-routes.
                page = new JournalSearchPage { BindingContext = new JournalSearchViewModel { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, RoutesConstants.SEARCH_ROUTE))
            {
                page = new SearchPage { BindingContext = new SearchViewModel { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.LANDING_ROUTE))
            {
                // The class type and the category come from the menu item, each 0 when it is
                // missing or not numeric; the menu item's Url is passed to the view model as well.
                var menuItem = navigationProperties.OriginalData as InetMenuItem;
                long.TryParse(menuItem?.ClassTypeId, out var classTypeId);
                int.TryParse(menuItem?.CategotyId, out var categoryId);
                page = new LandingPage { BindingContext = new LandingViewModel(classTypeId, categoryId, 0, menuItem?.Url) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.IN_LANDING_ROUTE))
            {
                long.TryParse(GetRouteParameter(route, Constants.IN_LANDING_ROUTE), out var landingId);
                page = new InLandingPage { BindingContext = new InLandingViewModel(landingId) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, RoutesConstants.INFOGRAPHIC_ROUTE))
            {
                page = new InfographicPage { BindingContext = new InfographicViewModel(GetRouteParameter(route, RoutesConstants.INFOGRAPHIC_ROUTE)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, RoutesConstants.INFOGRAPHIC_WITH_DOCUMENTS_ROUTE))
            {
                // "/documents/{articleId}/{tagId}"
                var parameters = GetRouteParameter(route, RoutesConstants.INFOGRAPHIC_WITH_DOCUMENTS_ROUTE).Split('/');
                // Without a tag segment, tagId stays 0. Split always returns at least one element,
                // so parameters[0] exists even when nothing follows the base.
                long.TryParse(parameters.Length > 1 ? parameters[1] : null, out var tagId);
                page = new InfographicPage { BindingContext = new InfographicViewModel(parameters[0], tagId) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.CUSTOMTEMPLATE_ROUTE))
            {
                page = new CustomTemplatePage { BindingContext = new CustomTemplateViewModel(GetRouteParameter(route, Constants.CUSTOMTEMPLATE_ROUTE)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.FACILITIES_DETAIL_ROUTE))
            {
                long.TryParse(GetRouteParameter(route, Constants.FACILITIES_DETAIL_ROUTE), out var facilityId);
                page = new FacilitiesDetailPage { BindingContext = new FacilitiesDetailViewModel(facilityId) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.MORELESS_ROUTE))
            {
                // The class type is read from the Moreless configuration and is 0 when the key is
                // missing or not numeric. The view model also gets the route, the title and the
                // menu item's Url.
                long.TryParse(ConfigurationFacade.Configuration.Moreless[ConfigurationKeys.MORELESS_LISTADO_CLASSTYPEID]?.ToString(), out var classTypeId);
                page = new MorelessListPage { BindingContext = new MorelessListViewModel(classTypeId, route, navigationProperties.Title, (navigationProperties.OriginalData as InetMenuItem)?.Url) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.SOLIDARIUS_NEWS_ROUTE))
            {
                // The news route is tested before the plain solidarity route, and its class type
                // comes from the Solidarius configuration, with 0 when missing or not numeric.
                int.TryParse(ConfigurationFacade.Configuration.Solidarius[ConfigurationKeys.SOLIDARIUS_CLASSTYPEID]?.ToString(), out var classTypeId);
                page = new SolidarityNewsPage { BindingContext = new SolidarityNewsViewModel { Title = navigationProperties.Title, ClassTypeId = classTypeId } };
            }
            else if (IsRoute(route, Constants.SOLIDARIUS_ROUTE))
            {
                // The solidarity page takes three ids from the Solidarius configuration, each 0
                // when it is absent or not numeric.
                var solidarius = ConfigurationFacade.Configuration.Solidarius;
                int.TryParse(solidarius[ConfigurationKeys.SOLIDARIUS_TITLE_ID]?.ToString(), out var initialTextId);
                int.TryParse(solidarius[ConfigurationKeys.SOLIDARIUS_CLASSTYPEID]?.ToString(), out var classTypeIdNews);
                int.TryParse(solidarius[ConfigurationKeys.SOLIDARIUS_BANNERS_CLASSTYPEID]?.ToString(), out var classTypeIdBanners);
                page = new SolidarityPage { BindingContext = new SolidarityViewModel { Title = navigationProperties.Title, InitialTextId = initialTextId, ClassTypeIdNews = classTypeIdNews, ClassTypeIdBanners = classTypeIdBanners } };
            }
            else if (IsRoute(route, Constants.FASHION_ROUTE_SUMMARY))
            {
                page = new FashionSummaryPage { BindingContext = new FashionSummaryViewModel(GetRouteParameter(route, Constants.FASHION_ROUTE_SUMMARY)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.FASHION_ROUTE) && FashionFactory.CreateFashionDetail(route) is FashionDetailBase fashionDetail)
            {
                // Reached only when FashionFactory recognises a detail in the route. Other fashion
                // routes fall through to the news, hashtags and icons tests, and last to the
                // fashion world page.
                page = new FashionDetailCarouselPage { BindingContext = new FashionDetailsCarouselViewModel(fashionDetail, null) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.FASHION_ROUTE_NEWS))
            {
                page = new FashionNewsPage { BindingContext = new FashionNewsViewModel { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.FASHION_ROUTE_HASHTAGS))
            {
                page = new FashionTrendsPage { BindingContext = new FashionTrendsViewModel { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.FASHION_ROUTE_ICONS))
            {
                page = new FashionIconsPage { BindingContext = new FashionIconsViewModel { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.FASHION_ROUTE))
            {
                page = new FashionWorldPage { BindingContext = new FashionWorldViewModel { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.LOCALS_ARTICLE_DETAIL_ROUTE))
            {
                page = new LocalsArticleDetailPage { BindingContext = new LocalsArticleDetailViewModel(GetRouteParameter(route, Constants.LOCALS_ARTICLE_DETAIL_ROUTE)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.LOCALS_CATEGORY_ROUTE))
            {
                page = new LocalsHomePage { BindingContext = new LocalsHomeViewModel(GetRouteParameter(route, Constants.LOCALS_CATEGORY_ROUTE)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.LOCALS_HOME_ROUTE))
            {
                page = new LocalsHomePage { BindingContext = new LocalsHomeViewModel { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.STAYAWAKE_ARTICLE_DETAIL_ROUTE))
            {
                page = new SAArticleDetailPage { BindingContext = new SAArticleDetailViewModel(GetRouteParameter(route, Constants.STAYAWAKE_ARTICLE_DETAIL_ROUTE)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.STAYAWAKE_COLLECTION_ROUTE))
            {
                // A single collection opens the home page on the Collections section with the id
                // from the route. The plain collections route below opens the same section without
                // an id.
                page = new SAHomePage { BindingContext = new SAHomeViewModel(SASectionType.Collections, GetRouteParameter(route, Constants.STAYAWAKE_COLLECTION_ROUTE)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.STAYAWAKE_COLLECTIONS_ROUTE))
            {
                page = new SAHomePage { BindingContext = new SAHomeViewModel(SASectionType.Collections) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.STAYAWAKE_TRENDS_ROUTE))
            {
                page = new SAHomePage { BindingContext = new SAHomeViewModel(SASectionType.Trends) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.STAYAWAKE_LIFESTYLE_ROUTE))
            {
                page = new SAHomePage { BindingContext = new SAHomeViewModel(SASectionType.Lifestyle) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.STAYAWAKE_CUSTOMER_EXPERIENCE_ROUTE))
            {
                page = new SAHomePage { BindingContext = new SAHomeViewModel(SASectionType.CustomerExperience) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.STAYAWAKE_CATEGORY_ROUTE))
            {
                // A category route opens the home page with the Unknown section type and the
                // category taken from the route.
                page = new SAHomePage { BindingContext = new SAHomeViewModel(SASectionType.Unknown, GetRouteParameter(route, Constants.STAYAWAKE_CATEGORY_ROUTE)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.STAYAWAKE_HOME_ROUTE))
            {
                page = new SAHomePage { BindingContext = new SAHomeViewModel(SASectionType.Home) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.TRAVELIN_PLACES_DETAIL_ROUTE))
            {
                page = new TravelInPlaceDetailCarouselPage { BindingContext = new TravelInPlaceDetailCarouselViewModel(GetRouteParameter(route, Constants.TRAVELIN_PLACES_DETAIL_ROUTE)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.TRAVELIN_PLACES_ROUTE))
            {
                // "/travelin/places/{cityCategoryId}/{sectionCategoryId}"
                var parameters = GetRouteParameter(route, Constants.TRAVELIN_PLACES_ROUTE).Split('/');
                // When only the city is given, the section category is null.
                page = new TravelInPlacesPage { BindingContext = new TravelInPlacesViewModel(parameters[0], parameters.Length > 1 ? parameters[1] : null) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.TRAVELIN_MAP_DETAIL_ROUTE))
            {
                page = new TravelInMapPage { BindingContext = new TravelInMapViewModel(GetRouteParameter(route, Constants.TRAVELIN_MAP_DETAIL_ROUTE)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.TRAVELIN_CITY_DETAIL_ROUTE))
            {
                page = new Pages.TravelInCityPage { BindingContext = new TravelInCityViewModel(GetRouteParameter(route, Constants.TRAVELIN_CITY_DETAIL_ROUTE)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.TRAVELIN_ARTICLE_DETAIL_ROUTE))
            {
                page = new TravelInArticlePage { BindingContext = new TravelInArticleViewModel(GetRouteParameter(route, Constants.TRAVELIN_ARTICLE_DETAIL_ROUTE)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.TRAVELIN_ROUTE))
            {
                page = new TravelInPage { BindingContext = new TravelInViewModel { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.ZARAHOME_NEW_ARTICLE_DETAIL_ROUTE))
            {
                page = new ZHArticleDetailPage { BindingContext = new ZHArticleDetailViewModel(GetRouteParameter(route, Constants.ZARAHOME_NEW_ARTICLE_DETAIL_ROUTE)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.ZARAHOME_ARTICLE_DETAIL_ROUTE) || IsRoute(route, Constants.ZARAHOME_STAYS_DETAIL_ROUTE)
                || IsRoute(route, Constants.ZARAHOME_TRENDS_DETAIL_ROUTE) || IsRoute(route, Constants.ZARAHOME_SUSTAINABILITY_DETAIL_ROUTE))
            {
                // These four detail routes take their id from the last path segment instead of
                // from GetRouteParameter: "/x/y/42/?a=1" gives "42".
                page = new ZHOldArticleDetailPage { BindingContext = new ZHOldArticleDetailViewModel(route.Split('?', '&')[0].TrimEnd('/').Split('/').Last()) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.ZARAHOME_STAY_ROUTE))
            {
                page = new ZHStayPage { BindingContext = new ZHStayViewModel(GetRouteParameter(route, Constants.ZARAHOME_STAY_ROUTE)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.ZARAHOME_CUSTOMER_CARE_CATEGORY_ROUTE))
            {
                // The category route passes its parameter to ZHCustomerCarePage; the plain
                // customer care route below opens the same page without one.
                page = new ZHCustomerCarePage { BindingContext = new ZHCustomerCareViewModel(GetRouteParameter(route, Constants.ZARAHOME_CUSTOMER_CARE_CATEGORY_ROUTE)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.ZARAHOME_CUSTOMER_CARE_ROUTE))
            {
                page = new ZHCustomerCarePage { BindingContext = new ZHCustomerCareViewModel { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.ZARAHOME_TRENDS_ROUTE))
            {
                page = new ZHTrendsPage { BindingContext = new ZHTrendsViewModel { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.ZARAHOME_SUSTAINABILITY_ROUTE))
            {
                page = new ZHSustainabilityPage { BindingContext = new ZHSustainabilityViewModel { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.ZARAHOME_WELCOME_HOME_ROUTE))
            {
                page = new ZHWelcomeHomePage { BindingContext = new ZHWelcomeHomeViewModel { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.ZARAHOME_HOME_ROUTE))
            {
                // "/zhtaqc" and "/zhtaqc/stays": the first tab of the header.
                page = new ZHStayPage { BindingContext = new ZHStayViewModel { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.JOINLIFE_CHANGEMAKER_INDEX_ROUTE) || IsRoute(route, Constants.JOINLIFE_INDEX_ROUTE))
            {
                // "/joinlife/index/{contentId}" (also under /faqs) opens that topic's index; without
                // one, the topic to open is chosen first.
                var isChangemaker = IsRoute(route, Constants.JOINLIFE_CHANGEMAKER_INDEX_ROUTE);
                // Only the last segment counts: a route ending in "/abc" opens the index of "abc".
                // When the last segment is "index" or "faqs", compared without case, there is no
                // content id.
                var contentId = route.Split('?', '&')[0].TrimEnd('/').Split('/').Last();
                page = contentId.Equals("index", StringComparison.OrdinalIgnoreCase) || contentId.Equals("faqs", StringComparison.OrdinalIgnoreCase)
                    ? new JoinLifeTopicSelectionPage { BindingContext = new JoinLifeTopicSelectionViewModel(isChangemaker) { Title = navigationProperties.Title } }
                    : (Page)new JoinLifeIndexPage { BindingContext = new JoinLifeIndexViewModel(contentId, isChangemaker) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.JOINLIFE_HOME_ROUTE))
            {
                // The flag is true when the route lies under the changemaker home route.
                page = new JoinLifeHomePage { BindingContext = new JoinLifeHomeViewModel(IsRoute(route, Constants.JOINLIFE_CHANGEMAKER_HOME_ROUTE)) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.ZCH_BOOST_LANDING_ROUTE))
            {
                page = new ZCHHomePage { BindingContext = new ZCHHomeViewModel { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.ZCH_BOOST_VIDEO_ROUTE) || route.Split('?', '&')[0].TrimEnd('/').Equals(Constants.ZCH_BOOST_HOME_ROUTE, StringComparison.OrdinalIgnoreCase))
            {
                // The boost home route matches only as an exact path, after a trailing slash is
                // trimmed; its sub-routes are not taken by this test. The video route matches
                // together with its sub-routes.
                page = new ZCHVideoPage { BindingContext = new ZCHVideoViewModel { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.CHANGEMAKER_CHALLENGE_ONE_HOME_ROUTE) || IsRoute(route, Constants.CHANGEMAKER_CHALLENGE_TWO_HOME_ROUTE)
                || IsRoute(route, Constants.CHANGEMAKER_CHALLENGE_THREE_HOME_ROUTE) || IsRoute(route, Constants.CHANGEMAKER_CHALLENGE_FOUR_HOME_ROUTE))
            {
                // This branch and the ZDT one return another factory's task directly, so they skip
                // the title step at the end. ChangemakerFactory gives null when the route has no
                // content id.
                return ChangemakerFactory.CreateChallengePageAsync(route, navigationProperties.Title);
            }
            else if (IsRoute(route, Constants.CHANGEMAKER_CHALLENGE_HOME_ROUTE))
            {
                page = new ChangemakerHomePage { BindingContext = new ChangemakerHomeViewModel { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, Constants.ZARADEARTEAM_INSTANTS_POST_DETAIL_ROUTE))
            {
                return ZDTFactory.CreatePostDetailPageAsync(GetRouteParameter(route, Constants.ZARADEARTEAM_INSTANTS_POST_DETAIL_ROUTE), navigationProperties.Title);
            }
            else if (IsRoute(route, RoutesConstants.VIDEO_ROUTE))
            {
                // The view model gets the whole route as well as the part after the video base.
                page = new VideoPage { BindingContext = new VideoViewModel(route) { Title = navigationProperties.Title, VideoParameter = GetRouteParameter(route, RoutesConstants.VIDEO_ROUTE) } };
            }
            else if (navigationProperties.IsInternalWebview && RouterUtils.IsExternalURL(route))
            {
                // External URLs open in the internal web page only when the navigation asks for an
                // internal webview; otherwise the chain goes on.
                page = new PublicWebPage { BindingContext = new PublicWebViewModel(route, navigationProperties.OrientationIsUnlocked) { Title = navigationProperties.Title } };
            }
            else if (IsRoute(route, RoutesConstants.QR_ROUTE))
            {
                // The informative page is shown until the user has gone on to the pass once.
                page = PreferencesServiceFacade.GetKey<bool>(PreferencesServiceFacade.FromUser(CredentialsService.Username), PreferencesKeys.QR_INFORMATIVE_PAGE_HAS_BEEN_OPENED)
                    ? new QRPage { BindingContext = new QRViewModel(null) { Title = navigationProperties.Title } }
                    : (Page)new QRInformativePage { BindingContext = new QRInformativeViewModel { Title = navigationProperties.Title } };
            }

            // A null or empty title leaves the page's title as it is.
            if (page != null && !string.IsNullOrEmpty(navigationProperties.Title))
            {
                page.Title = navigationProperties.Title;
            }

            // The pages here are built synchronously; the task only gives this method the same
            // shape as the asynchronous branches above.
            return Task.FromResult(page);
        }

        /// <summary>
        /// What follows the base route ("/public/news/detail/12" gives "12"); empty when nothing
        /// does.
        /// </summary>
        static string GetRouteParameter(string route, string baseRoute)
        {
            // Example: "/docs/5/7?x=1" with base "/docs" gives the path "/docs/5/7", then "/5/7",
            // then "5/7". Inner slashes are kept, which is why the infographic and travel branches
            // split the result. A path no longer than the base gives an empty string.
            var path = route.Split('?', '&')[0].TrimEnd('/');
            return path.Length > baseRoute.Length ? path.Substring(baseRoute.Length).Trim('/') : string.Empty;
        }

        /// <summary>
        /// The route is the given one or one of its sub-routes ("/articles" and "/articles/x",
        /// not "/articlesx"); the case of the letters does not count.
        /// </summary>
        static bool IsRoute(string route, string baseRoute)
        {
            // A null route matches no base.
            if (route == null)
            {
                return false;
            }

            // Example: "/Articles/5/?lang=es" against "/articles". The query is cut and the
            // trailing slash trimmed, and "/Articles/5" starts with "/articles/" when case is
            // ignored, so it matches.
            var path = route.Split('?', '&')[0].TrimEnd('/');
            var basePath = baseRoute.TrimEnd('/');
            return path.Equals(basePath, StringComparison.OrdinalIgnoreCase)
                || path.StartsWith(basePath + "/", StringComparison.OrdinalIgnoreCase);
        }
    }
}
