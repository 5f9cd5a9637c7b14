/*
 * Holds path strings, a few relative path segments and storage key names as compile-time
 * constants, plus an explicit list of routes and four substring checks on a route. LIST_OF_ROUTES
 * names a chosen subset of the constants, so declaring a new constant does not add it to the list.
 * The Is* helpers use ordinal, case-sensitive Contains, so they match the fragment anywhere in the
 * string, not just at its start, and they throw on a null route. Several values are prefixes of
 * others, which matters to any substring or prefix comparison made on them.
 */
using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// All members are static; public const values are compiled into the callers, so changing a
    /// value needs the assemblies that use it rebuilt.
    /// </summary>
    public static class RoutesConstants
    {
        /// <summary>
        /// None of these eight "/public" routes is in LIST_OF_ROUTES.
        /// </summary>
        public const string PUBLIC_HOME_ROUTE = "/public/home";
        public const string PUBLIC_LOGIN_ROUTE = "/public/loginCandidates";
        public const string PUBLIC_ABOUTUS_STORES_ROUTE = "/public/aboutus/stores";
        public const string PUBLIC_ABOUTUS_KNOWUS_ROUTE = "/public/aboutus/knowus";
        public const string PUBLIC_CAREER_QUIZ_ROUTE = "/public/career/quiz";
        public const string PUBLIC_CAREER_VR_ROUTE = "/public/career/vr";
        public const string PUBLIC_NEWS_ROUTE = "/public/news";
        public const string PUBLIC_NEWS_DETAIL_ROUTE = "/public/news/detail";

        /// <summary>
        /// Constants are compile-time values, so naming them here before their declarations works;
        /// a static readonly field declared further down would still be null when this initializer
        /// runs. The list is a subset: LOGIN_FRANCHISEE_ROUTE, LEGAL_ROUTE, SCREEN_ROUTE and every
        /// *_QUIZ_SQUEEZ_ROUTE, among others, are not in it. readonly fixes only the reference; the
        /// list's contents can still change at run time.
        /// </summary>
        public static readonly List<string> LIST_OF_ROUTES = new List<string>()
        {
            CHANGE_PASSWORD_ROUTE,
            LOGIN_ROUTE,
            HOME_ROUTE,
            LOGOUT_ROUTE,
            PROFILE_ROUTE,
            ARTICLES_ROUTE,
            ARTICLES_DETAIL_ROUTE,
            LANGUAGE_ROUTE,
            NOTIFICATIONS_ROUTE,
            CARDS_ROUTE,
            PAYSLIP_ROUTE,
            VIDEO_ROUTE,
            SEARCH_ROUTE,
            CLASSIFIEDS_ROUTE,
            MAINTENANCE,
            ALBEVIO_ROUTE,
            IN_STORIES_ROUTE,
            FILE_ROUTE,
            UPDATE_ROUTE,
            FACILITIES_ROUTE,
            ZARAHOME_HOME_ROUTE,
            ZARAHOME_ARTICLE_DETAIL_ROUTE,
            ZARAHOME_NEW_ARTICLE_DETAIL_ROUTE,
            ZARAHOME_COMPONENT_ARTICLE_DETAIL_ROUTE,
            ZARAHOME_QUIZ_MATCH_UP_ROUTE,
            ZARAHOME_QUIZ_RACK_ROUTE,
            INFOGRAPHIC_ROUTE,
            QR_ROUTE,
            BUSINESSCARD_ROUTE,
            WESHARE_ROUTE,
            WESHARE_SHARE_CAR_ROUTE,
            WESHARE_SHARE_CAR_DETAIL_ROUTE,
            WESHARE_SHARE_CAR_PROFILE_ROUTE,
            WESHARE_SHARE_CAR_EXPRESS_ROUTE,
            WESHARE_SHARE_CAR_MY_AREA_ROUTE,
            WESHARE_SHARE_ACTIVITY_ROUTE,
            WESHARE_SHARE_ACTIVITY_DETAIL_ROUTE,
            WESHARE_SHARE_ACTIVITY_PROFILE_ROUTE,
            WESHARE_SHARE_ACTIVITY_ONLINE_ACTIVITY,
            WESHARE_SHARE_ACTIVITY_MY_AREA_ROUTE,
            FORM_ROUTE,
            ZARADEARTEAM_HOME_ROUTE,
            ZARADEARTEAM_ARTICLE_DETAIL_ROUTE,
            ZARADEARTEAM_DYNAMIC_ARTICLE_DETAIL_ROUTE,
            ZARADEARTEAM_WEEKLY_DETAIL_ROUTE,
            ZARADEARTEAM_DTMANAGERS_DETAIL_ROUTE,
            ZARADEARTEAM_WORKSHOP_DETAIL_ROUTE,
            ZARADEARTEAM_WORKSHOP_COMMERCIAL_DETAIL_ROUTE,
            ZARADEARTEAM_INSTANTS_ROUTE,
            ZARADEARTEAM_INSTANTS_CHANNEL_ROUTE,
            ZARADEARTEAM_INSTANTS_POST_DETAIL_ROUTE,
            ZARADEARTEAM_INSTANTS_POST_COMMERCIAL_DETAIL_ROUTE,
            ZARADEARTEAM_INSTANTS_HASHTAG_ROUTE,
            ZARADEARTEAM_NEWS_ROUTE,
            ZARADEARTEAM_QUIZ_RACK_ROUTE,
            ZARADEARTEAM_QUIZ_MATCH_UP_ROUTE,
            SUMMARY_ROUTE,
            JOURNAL_HOME_ROUTE,
            JOURNAL_ARTICLE_DETAIL_ROUTE,
            JOURNAL_COMPONENT_ARTICLE_DETAIL_ROUTE,
            JOURNAL_CATEGORY_ROUTE,
            JOURNAL_QUIZ_MATCH_UP_ROUTE,
            JOURNAL_QUIZ_RACK_ROUTE,
            ZCH_BOOST_HOME_ROUTE,
            ZCH_BOOST_LANDING_ROUTE,
            CHANGEMAKER_CHALLENGE_HOME_ROUTE,
            CHANGEMAKER_CHALLENGE_ONE_HOME_ROUTE,
            CHANGEMAKER_CHALLENGE_TWO_HOME_ROUTE,
            CHANGEMAKER_CHALLENGE_THREE_HOME_ROUTE,
            CHANGEMAKER_CHALLENGE_FOUR_HOME_ROUTE,
            JOINLIFE_INDEX_ROUTE,
            JOINLIFE_INDEX_FAQS_ROUTE,
            JOINLIFE_CHANGEMAKER_HOME_ROUTE,
            JOINLIFE_CHANGEMAKER_INDEX_ROUTE,
            TALENT_ROUTE,
            BRAROVO_HOME_ROUTE,
            WECAREYOU_ROUTE,
            TRIPS_ROUTE,
            ARTEIXOLIFE_ROUTE,
            CANDIDATES_VACANCIES_ROUTE,
            LOGISTICS_HOME_ROUTE,
            LOGISTICA_ROUTE,
            LOGISTICS_DETAIL_ROUTE,
            LOGISTICSLIFE_HOME_ROUTE,
            LOGISTICSLIFE_DETAIL_ROUTE,
            EUSOU_ARTICLE_DETAIL_ROUTE,
            EUSOU_HOME_ROUTE,
            EUSOU_SEARCH_ROUTE,
            CHANGEMAKER_CADENAS_CHALLENGE_HOME_ROUTE,
            CHANGEMAKER_CADENAS_CHALLENGE_ONE_HOME_ROUTE,
            CHANGEMAKER_CADENAS_CHALLENGE_TWO_HOME_ROUTE,
            CHANGEMAKER_CADENAS_CHALLENGE_THREE_HOME_ROUTE,
            CHANGEMAKER_CADENAS_CHALLENGE_FOUR_HOME_ROUTE,
            BYP_CADENAS_HOME_ROUTE,
            BYP_CADENAS_LANDING_ROUTE,
            ALNONIX_ROUTE,
            ALNONIX_ARTICLE_DETAIL_ROUTE,
            ALNONIX_COMPONENT_ARTICLE_DETAIL_ROUTE,
            ALNONIX_SEARCH_ROUTE,
            ALNONIX_QUIZ_MATCH_UP_ROUTE,
            ALNONIX_QUIZ_RACK_ROUTE,
            RENVALOR_HOME_ROUTE,
            RENVALOR_COMPONENT_ARTICLE_DETAIL_ROUTE,
            RENVALOR_SEARCH_ROUTE,
            RENVALOR_QUIZ_MATCH_UP_ROUTE,
            RENVALOR_QUIZ_RACK_ROUTE,
            STRADIPEOPLE_HOME_ROUTE,
            STRADIPEOPLE_ARTICLE_DETAIL_ROUTE,
            STRADIPEOPLE_COMPONENT_ARTICLE_DETAIL_ROUTE,
            STRADIPEOPLE_SEARCH_ROUTE,
            STRADIPEOPLE_QUIZ_MATCH_UP_ROUTE,
            STRADIPEOPLE_QUIZ_RACK_ROUTE,
            INTERNAL_REGULATIONS_ROUTE,
            INET_PAGE_ROUTE,
            POC_2FA_ROUTE,
            LIVE_STREAMING_ROUTE,
            BOOSTTHECHANGE_ROUTE,
            LEGAL_TEXT_ROUTE,
            BDAY_ROUTE,
            PAGE_ROUTE
        };

        /// <summary>
        /// Some values are shared by several constants. SEARCH_ROUTE and JOURNAL_SEARCH are both
        /// "/search". JOURNAL_ARTICLE and LOGISTICSLIFE_ARTICLE are both "/article".
        /// BRAROVO_HOME_ROUTE and ALBEVIO_REPLACE_ROUTE_TO_LIBRARY are both "/brarovo". A
        /// string comparison against these values cannot tell those constants apart.
        /// </summary>
        public const string CHANGE_PASSWORD_ROUTE = "/respass";
        /// <summary>
        /// LOGIN_ROUTE is a prefix of LOGIN_FRANCHISEE_ROUTE, so StartsWith or Contains with
        /// "/login" is also true for "/loginFranchisee"; only equality tells the two apart.
        /// </summary>
        public const string LOGIN_ROUTE = "/login";
        public const string LOGIN_FRANCHISEE_ROUTE = "/loginFranchisee";
        public const string HOME_ROUTE = "/home";
        public const string LOGOUT_ROUTE = "/logout";
        public const string PROFILE_ROUTE = "/profile";
        public const string ARTICLES_ROUTE = "/articles";
        public const string ARTICLES_DETAIL_ROUTE = "/articles/detail";
        public const string LANGUAGE_ROUTE = "/language";
        public const string NOTIFICATIONS_ROUTE = "/notifications";
        public const string CARDS_ROUTE = "/cards";
        public const string PAYSLIP_ROUTE = "/payslip";
        public const string VIDEO_ROUTE = "/video";
        public const string SEARCH_ROUTE = "/search";
        public const string CLASSIFIEDS_ROUTE = "/classifieds";
        public const string MAINTENANCE = "/maintenance";
        public const string ALBEVIO_ROUTE = "/albevio";
        public const string FILE_ROUTE = "/file";
        public const string UPDATE_ROUTE = "/update";
        public const string INET_PAGE_ROUTE = "/inetpage";
        public const string FACILITIES_ROUTE = "/facilities";
        /// <summary>
        /// FACILITIES_SHORTCUT does not start with "/facilities" and is not in LIST_OF_ROUTES.
        /// </summary>
        public const string FACILITIES_SHORTCUT = "/shortcut";
        public const string IN_STORIES_ROUTE = "/instories";
        /// <summary>
        /// These values have no leading slash and do not contain "/instories", so
        /// IsInstories("search") is false; INSTORIES_ACTIVATE_USER_ROUTE, a full path, is the one
        /// that matches.
        /// </summary>
        public const string INSTORIES_SEARCH_ROUTE = "search";
        public const string INSTORIES_PROFILE_ROUTE = "profile";
        public const string INSTORIES_EXPORT_DATA_ROUTE = "exportData";
        public const string INSTORIES_ACCEPTED_LEGAL_ADVICES_ROUTE = "acceptedLegalAdvices";
        public const string INSTORIES_ACTIVATE_USER_ROUTE = "/instories/activateUser";
        public const string INSTORIES_DETAIL_FEED_ROUTE = "detail";
        public const string INSTORIES_SHARE_IMAGE_ROUTE = "shareImage";
        public const string INSTORIES_HASHTAG_FEED_ROUTE = "hashtag";
        /// <summary>
        /// IsLegal is false for this value: "/documentslegal" has no slash before "legal", so
        /// Contains("/legal") fails. Only LEGAL_TEXT_ROUTE is in LIST_OF_ROUTES.
        /// </summary>
        public const string LEGAL_ROUTE = "/documentslegal";
        public const string LEGAL_TEXT_ROUTE = "/legal";
        /// <summary>
        /// The ZARAHOME_* values use the "/zhtaqc" prefix; ZARAHOME_SEARCH_ROUTE and
        /// ZARAHOME_QUIZ_SQUEEZ_ROUTE are the two of this group not in LIST_OF_ROUTES.
        /// </summary>
        public const string ZARAHOME_HOME_ROUTE = "/zhtaqc";
        public const string ZARAHOME_ARTICLE_DETAIL_ROUTE = "/zhtaqc/article";
        public const string ZARAHOME_NEW_ARTICLE_DETAIL_ROUTE = "/zhtaqc/newArticle";
        public const string ZARAHOME_COMPONENT_ARTICLE_DETAIL_ROUTE = "/zhtaqc/componentArticle";
        public const string ZARAHOME_SEARCH_ROUTE = "/zhtaqc/search";
        public const string ZARAHOME_QUIZ_MATCH_UP_ROUTE = "/zhtaqc/quizmatchup";
        public const string ZARAHOME_QUIZ_RACK_ROUTE = "/zhtaqc/quizRack";
        public const string ZARAHOME_QUIZ_SQUEEZ_ROUTE = "/zhtaqc/quizSqueez";
        public const string ALNONIX_ROUTE = "/alnonix";
        public const string ALNONIX_ARTICLE_DETAIL_ROUTE = "/alnonix/article";
        public const string ALNONIX_COMPONENT_ARTICLE_DETAIL_ROUTE = "/alnonix/componentArticle";
        public const string ALNONIX_SEARCH_ROUTE = "/alnonix/search";
        public const string ALNONIX_QUIZ_MATCH_UP_ROUTE = "/alnonix/quizmatchup";
        public const string ALNONIX_QUIZ_RACK_ROUTE = "/alnonix/quizRack";
        public const string ALNONIX_QUIZ_SQUEEZ_ROUTE = "/alnonix/quizSqueez";
        /// <summary>
        /// INFOGRAPHIC_ROUTE, INFOGRAPHIC_WITH_DOCUMENTS_ROUTE and FORM_ROUTE end in a slash, so
        /// text appended directly becomes the next segment ("/form/" + "12" gives "/form/12"),
        /// while adding another slash gives "//".
        /// </summary>
        public const string INFOGRAPHIC_ROUTE = "/infographic/";
        public const string INFOGRAPHIC_WITH_DOCUMENTS_ROUTE = "/documents/";
        public const string QR_ROUTE = "/qr";
        public const string BUSINESSCARD_ROUTE = "/businessCard";
        /// <summary>
        /// Every WESHARE_* value starts with "/weshare", and the car and activity routes start with
        /// "/weshare/sharecar" and "/weshare/shareactivity"; all eleven are in LIST_OF_ROUTES.
        /// </summary>
        public const string WESHARE_ROUTE = "/weshare";
        public const string WESHARE_SHARE_CAR_ROUTE = "/weshare/sharecar";
        public const string WESHARE_SHARE_CAR_DETAIL_ROUTE = "/weshare/sharecar/detail";
        public const string WESHARE_SHARE_CAR_PROFILE_ROUTE = "/weshare/sharecar/profile";
        public const string WESHARE_SHARE_CAR_EXPRESS_ROUTE = "/weshare/sharecar/express";
        public const string WESHARE_SHARE_CAR_MY_AREA_ROUTE = "/weshare/sharecar/myarea";
        public const string WESHARE_SHARE_ACTIVITY_ROUTE = "/weshare/shareactivity";
        public const string WESHARE_SHARE_ACTIVITY_DETAIL_ROUTE = "/weshare/shareactivity/detail";
        public const string WESHARE_SHARE_ACTIVITY_PROFILE_ROUTE = "/weshare/shareactivity/profile";
        public const string WESHARE_SHARE_ACTIVITY_ONLINE_ACTIVITY = "/weshare/shareactivity/online";
        public const string WESHARE_SHARE_ACTIVITY_MY_AREA_ROUTE = "/weshare/shareactivity/myarea";
        public const string FORM_ROUTE = "/form/";
        /// <summary>
        /// Every ZARADEARTEAM_* value starts with "/zaradearteam"; a prefix test for
        /// "/zaradearteam/instants" matches all five instants routes.
        /// </summary>
        public const string ZARADEARTEAM_HOME_ROUTE = "/zaradearteam";
        public const string ZARADEARTEAM_DYNAMIC_ARTICLE_DETAIL_ROUTE = "/zaradearteam/dynamicarticle";
        public const string ZARADEARTEAM_WORKSHOP_DETAIL_ROUTE = "/zaradearteam/workshop/article";
        public const string ZARADEARTEAM_WORKSHOP_COMMERCIAL_DETAIL_ROUTE = "/zaradearteam/workshopcommercial/article";
        public const string ZARADEARTEAM_ARTICLE_DETAIL_ROUTE = "/zaradearteam/article";
        public const string ZARADEARTEAM_WEEKLY_DETAIL_ROUTE = "/zaradearteam/weekly/article";
        public const string ZARADEARTEAM_DTMANAGERS_DETAIL_ROUTE = "/zaradearteam/dtmanagers/article";
        public const string ZARADEARTEAM_INSTANTS_ROUTE = "/zaradearteam/instants";
        public const string ZARADEARTEAM_NEWS_ROUTE = "/zaradearteam/news";
        /// <summary>
        /// This value is a prefix of the post-commercial route, so StartsWith or Contains with
        /// "/zaradearteam/instants/post" also matches "/zaradearteam/instants/postcommercial".
        /// </summary>
        public const string ZARADEARTEAM_INSTANTS_POST_DETAIL_ROUTE = "/zaradearteam/instants/post";
        public const string ZARADEARTEAM_INSTANTS_POST_COMMERCIAL_DETAIL_ROUTE = "/zaradearteam/instants/postcommercial";
        public const string ZARADEARTEAM_INSTANTS_CHANNEL_ROUTE = "/zaradearteam/instants/channel";
        public const string ZARADEARTEAM_INSTANTS_HASHTAG_ROUTE = "/zaradearteam/instants/hashtag";
        public const string ZARADEARTEAM_QUIZ_RACK_ROUTE = "/zaradearteam/quizRack";
        public const string ZARADEARTEAM_QUIZ_MATCH_UP_ROUTE = "/zaradearteam/quizmatchup";
        /// <summary>
        /// Unlike the other *_QUIZ_SQUEEZ_ROUTE values, this one is all lower case ("quizsqueez");
        /// ordinal comparisons treat it as different from "quizSqueez".
        /// </summary>
        public const string ZARADEARTEAM_QUIZ_SQUEEZ_ROUTE = "/zaradearteam/quizsqueez";
        public const string RENVALOR_HOME_ROUTE = "/renvalor";
        public const string RENVALOR_COMPONENT_ARTICLE_DETAIL_ROUTE = "/renvalor/componentArticle";
        public const string RENVALOR_SEARCH_ROUTE = "/renvalor/search";
        public const string RENVALOR_QUIZ_MATCH_UP_ROUTE = "/renvalor/quizmatchup";
        public const string RENVALOR_QUIZ_RACK_ROUTE = "/renvalor/quizRack";
        public const string RENVALOR_QUIZ_SQUEEZ_ROUTE = "/renvalor/quizSqueez";
        public const string SUMMARY_ROUTE = "/summary";
        /// <summary>
        /// ADMIN_OPTION_NO_ROUTE, ALBEVIO_REPLACE_ROUTE_TO_LIBRARY, SUBMENU_ROUTE and PRIORITY are
        /// not in LIST_OF_ROUTES, yet LIST_OF_ROUTES.Contains("/brarovo") is still true through
        /// BRAROVO_HOME_ROUTE's equal value.
        /// </summary>
        public const string ADMIN_OPTION_NO_ROUTE = "/admin";
        public const string ALBEVIO_REPLACE_ROUTE_TO_LIBRARY = "/brarovo";
        public const string SUBMENU_ROUTE = "/submenu";
        public const string PRIORITY = "/priority";
        /// <summary>
        /// JOURNAL_HOME_MORNINGS_MEETINGS_ROUTE and JOURNAL_QUIZ_SQUEEZ_ROUTE are the "/journal"
        /// paths not in LIST_OF_ROUTES; JOURNAL_ARTICLE and JOURNAL_SEARCH carry no "/journal"
        /// prefix at all.
        /// </summary>
        public const string JOURNAL_HOME_ROUTE = "/journal";
        public const string JOURNAL_HOME_MORNINGS_MEETINGS_ROUTE = "/journal/morningsMeetings";
        public const string JOURNAL_ARTICLE_DETAIL_ROUTE = "/journal/article";
        public const string JOURNAL_COMPONENT_ARTICLE_DETAIL_ROUTE = "/journal/componentArticle";
        public const string JOURNAL_CATEGORY_ROUTE = "/journal/category";
        /// <summary>
        /// A key string rather than a path: it has no slash, so none of the Is* checks can match
        /// it.
        /// </summary>
        public const string JOURNAL_MORNING_MEETINGS_KEY = "MORNING_MEETINGS_KEY";
        public const string JOURNAL_ARTICLE = "/article";
        public const string JOURNAL_SEARCH = "/search";
        public const string JOURNAL_QUIZ_MATCH_UP_ROUTE = "/journal/quizmatchup";
        public const string JOURNAL_QUIZ_RACK_ROUTE = "/journal/quizRack";
        public const string JOURNAL_QUIZ_SQUEEZ_ROUTE = "/journal/quizSqueez";
        public const string ZCH_BOOST_HOME_ROUTE = "/zarachallenge";
        public const string ZCH_BOOST_LANDING_ROUTE = "/zarachallenge/landing";
        public const string BYP_CADENAS_HOME_ROUTE = "/boostyourpower";
        public const string BYP_CADENAS_LANDING_ROUTE = "/boostyourpower/landing";
        /// <summary>
        /// "/changemaker" is a prefix of every CHANGEMAKER_CADENAS_* value, so
        /// StartsWith("/changemaker") is true for both "/changemaker/challenge1" and
        /// "/changemakercadenas/challenge1".
        /// </summary>
        public const string CHANGEMAKER_CHALLENGE_HOME_ROUTE = "/changemaker";
        public const string CHANGEMAKER_CHALLENGE_ONE_HOME_ROUTE = "/changemaker/challenge1";
        public const string CHANGEMAKER_CHALLENGE_TWO_HOME_ROUTE = "/changemaker/challenge2";
        public const string CHANGEMAKER_CHALLENGE_THREE_HOME_ROUTE = "/changemaker/challenge3";
        public const string CHANGEMAKER_CHALLENGE_FOUR_HOME_ROUTE = "/changemaker/challenge4";
        public const string CHANGEMAKER_CADENAS_CHALLENGE_HOME_ROUTE = "/changemakercadenas";
        public const string CHANGEMAKER_CADENAS_CHALLENGE_ONE_HOME_ROUTE = "/changemakercadenas/challenge1";
        public const string CHANGEMAKER_CADENAS_CHALLENGE_TWO_HOME_ROUTE = "/changemakercadenas/challenge2";
        public const string CHANGEMAKER_CADENAS_CHALLENGE_THREE_HOME_ROUTE = "/changemakercadenas/challenge3";
        public const string CHANGEMAKER_CADENAS_CHALLENGE_FOUR_HOME_ROUTE = "/changemakercadenas/challenge4";
        /// <summary>
        /// JOINLIFE_HOME_ROUTE is the only "/joinlife" path not in LIST_OF_ROUTES; the FAQs route
        /// extends JOINLIFE_INDEX_ROUTE and the changemaker index extends
        /// JOINLIFE_CHANGEMAKER_HOME_ROUTE.
        /// </summary>
        public const string JOINLIFE_CHANGEMAKER_HOME_ROUTE = "/joinlife/changemaker";
        public const string JOINLIFE_HOME_ROUTE = "/joinlife";
        public const string JOINLIFE_CHANGEMAKER_INDEX_ROUTE = "/joinlife/changemaker/index";
        public const string JOINLIFE_INDEX_ROUTE = "/joinlife/index";
        public const string JOINLIFE_INDEX_FAQS_ROUTE = "/joinlife/index/faqs";
        public const string BRAROVO_HOME_ROUTE = "/brarovo";
        public const string TALENT_ROUTE = "/talent";
        /// <summary>
        /// Of the three WECAREYOU paths, only WECAREYOU_ROUTE is in LIST_OF_ROUTES.
        /// </summary>
        public const string WECAREYOU_ROUTE = "/wecareyou";
        public const string WECAREYOU_EAP_ROUTE = "/wecareyou/eap";
        public const string WECAREYOU_MEDICALCARE_ROUTE = "/wecareyou/medicalcare";
        public const string TRIPS_ROUTE = "/trips";
        public const string ARTEIXOLIFE_ROUTE = "/arteixolife";
        public const string LOGISTICA_ROUTE = "/logistica";
        public const string LOGISTICSLIFE_HOME_ROUTE = "/logisticslife";
        public const string LOGISTICSLIFE_DETAIL_ROUTE = "/logisticslife/detail";
        public const string LOGISTICSLIFE_ARTICLE = "/article";
        /// <summary>
        /// "/logistics" is a prefix of "/logisticslife" and both LOGISTICSLIFE paths, so StartsWith
        /// on LOGISTICS_HOME_ROUTE also matches them; "/logistica" is a separate value.
        /// </summary>
        public const string LOGISTICS_HOME_ROUTE = "/logistics";
        /// <summary>
        /// Same value as INSTORIES_DETAIL_FEED_ROUTE, and it sits in LIST_OF_ROUTES as plain
        /// "detail" with no slash.
        /// </summary>
        public const string LOGISTICS_DETAIL_ROUTE = "detail";
        /// <summary>
        /// These three keys have the same names and values as the keys in SecureStorageUtils; they
        /// are separate constants, so changing one copy leaves the other as it was.
        /// </summary>
        public const string LOGIN_DATA = "login-data";
        public const string INET_GECO_USER_DATA = "inet-geco-user-data";
        public const string INSTORIES_USER_DATA = "instories-user-data";
        public const string CANDIDATES_VACANCIES_ROUTE = "/candidates/vacancies";
        public const string EUSOU_HOME_ROUTE = "/eusou";
        public const string EUSOU_ARTICLE_DETAIL_ROUTE = "/eusou/article";
        public const string EUSOU_SEARCH_ROUTE = "/eusou/search";
        public const string STRADIPEOPLE_HOME_ROUTE = "/stradipeople";
        public const string STRADIPEOPLE_ARTICLE_DETAIL_ROUTE = "/stradipeople/article";
        public const string STRADIPEOPLE_COMPONENT_ARTICLE_DETAIL_ROUTE = "/stradipeople/componentArticle";
        public const string STRADIPEOPLE_SEARCH_ROUTE = "/stradipeople/search";
        public const string STRADIPEOPLE_QUIZ_MATCH_UP_ROUTE = "/stradipeople/quizmatchup";
        public const string STRADIPEOPLE_QUIZ_RACK_ROUTE = "/stradipeople/quizRack";
        public const string STRADIPEOPLE_QUIZ_SQUEEZ_ROUTE = "/stradipeople/quizSqueez";
        public const string PRODUCT_TOUR_RECENT_SEARCHES_KEY = "PRODUCT_TOUR_RECENT_SEARCHES_KEY";
        public const string INTERNAL_REGULATIONS_ROUTE = "/internalregulations";
        public const string POC_2FA_ROUTE = "/poc2fa";
        /// <summary>
        /// The value ends in the literal segment "showId"; nothing in this class substitutes an id
        /// into it.
        /// </summary>
        public const string LIVE_STREAMING_ROUTE = "/livestreaming/showId";
        /// <summary>
        /// IsBoostTheChange tests only this short form: "/btc/explore" matches, but
        /// BOOSTTHECHANGE_LONG_ROUTE "/boostthechange" does not contain "/btc" and gives false.
        /// Only the short form is in LIST_OF_ROUTES.
        /// </summary>
        public const string BOOSTTHECHANGE_ROUTE = "/btc";
        public const string BOOSTTHECHANGE_LONG_ROUTE = "/boostthechange";
        /// <summary>
        /// These segments have no slash, so IsBoostTheChange is false for any of them alone;
        /// BOOSTTHECHANGE_NOTIFICATIONS_ROUTE differs from NOTIFICATIONS_ROUTE only by that slash.
        /// </summary>
        public const string BOOSTTHECHANGE_EXPLORE_ROUTE = "explore";
        public const string BOOSTTHECHANGE_ACTIVITY_ROUTE = "activity";
        public const string BOOSTTHECHANGE_NOTIFICATIONS_ROUTE = "notifications";
        public const string BOOSTTHECHANGE_OBSERVATION_ROUTE = "observation";
        public const string BOOSTTHECHANGE_IDEA_ROUTE = "idea";
        public const string BOOSTTHECHANGE_PROJECTS_ROUTE = "projects";
        public const string BOOSTTHECHANGE_PROJECT_ROUTE = "project";
        public const string BOOSTTHECHANGE_PARTICIPATION_ROUTE = "participation";
        public const string BDAY_ROUTE = "/bday";
        public const string PAGE_ROUTE = "/page";
        /// <summary>
        /// Not in LIST_OF_ROUTES, while PAGE_ROUTE and BDAY_ROUTE are.
        /// </summary>
        public const string SCREEN_ROUTE = "/screen";

        /// <summary>
        /// Ordinal, case-sensitive substring test: "/instories/activateUser" is true, "/Instories"
        /// is false, and a null route throws NullReferenceException.
        /// </summary>
        public static bool IsInstories(string route)
        {
            return route.Contains(IN_STORIES_ROUTE);
        }

        /// <summary>
        /// Also true when "/btc" appears mid-string, e.g. "/page/btc/idea".
        /// </summary>
        public static bool IsBoostTheChange(string route)
        {
            return route.Contains(BOOSTTHECHANGE_ROUTE);
        }

        /// <summary>
        /// Matches CLASSIFIEDS_ROUTE anywhere in the route, so "/classifieds/123" is true.
        /// </summary>
        public static bool IsTablon(string route)
        {
            return route.Contains(CLASSIFIEDS_ROUTE);
        }

        /// <summary>
        /// True for LEGAL_TEXT_ROUTE and anything containing it, such as "/legal/terms" or
        /// "/legalx", but false for LEGAL_ROUTE.
        /// </summary>
        public static bool IsLegal(string route)
        {
            return route.Contains(LEGAL_TEXT_ROUTE);
        }

    }
}
