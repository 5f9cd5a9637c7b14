/*
 * Gathers the app's shared literal values in one static class: scheme and host strings for deep
 * links, base addresses and path segments, request timeouts, messaging keys, layout numbers,
 * navigation route paths, older route paths, and language codes grouped by font. No method is
 * declared here. Other code reads these values by name and compares or joins them as strings, so
 * each value's exact spelling, case and leading or trailing slash matters. The route constants
 * feed two static readonly lists, which name the constants rather than repeat their text. Editing
 * a route's value therefore updates both lists, but adding a route to a list takes an explicit
 * entry. Because the list initializers use only const values, their contents do not depend on the
 * order in which static fields are declared.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;

#endregion

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Every member is const or static readonly. Const values are copied into each assembly that
    /// uses them at compile time, so changing one means rebuilding those assemblies too.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Held as a double, not an int. Whole numbers of this size are exact in a double, so an
        /// equality test against another whole-number double holds.
        /// </summary>
        public const double VERSION_UPDATE = 387;
        /// <summary>
        /// An int const, so it can be used where C# needs a compile-time value, such as a case
        /// label or an attribute argument. MAXIMUM_LENGTH_EMPLOYEE_NUMBER below is the same kind.
        /// </summary>
        public const int LENGTH_PASSWORD = 12;
        public const int MAXIMUM_LENGTH_EMPLOYEE_NUMBER = 7;

        /// <summary>
        /// DATA_SCHEME with :// appended, so the two must agree. Joining this with
        /// SCHEME_ACTION_OPEN_URL gives the scheme, the open action and a url= query key, ready for
        /// an encoded value to be appended.
        /// </summary>
        public const string SCHEME_LAUNCH_APP = "inetapp://";
        /// <summary>
        /// Also the start of SCHEME_ACTION_OPEN_URL, so a StartsWith test with this value matches
        /// both actions. Test the longer value first when the two need to be told apart.
        /// </summary>
        public const string SCHEME_ACTION_OPEN = "open";
        /// <summary>
        /// SCHEME_ACTION_OPEN followed by a query key. Per the URI rules, reserved characters in
        /// the value after url= must be percent-encoded.
        /// </summary>
        public const string SCHEME_ACTION_OPEN_URL = "open?url=";

        /// <summary>
        /// In milliseconds: 20 * 1000 is 20000, or 20 seconds, and the next one is 40 seconds. The
        /// product is computed at compile time as an int and stored as a double.
        /// </summary>
        public const double TIMEOUT_REQUEST = 20 * 1000;
        /// <summary>
        /// Written as its own literal rather than as a multiple of TIMEOUT_REQUEST, so changing one
        /// does not change the other.
        /// </summary>
        public const double TIMEOUT_REQUIRE_MORE_REQUEST = 40 * 1000;
        public const int REMAINS_PIN = 5;

        /// <summary>
        /// A one-character string rather than a char, so it suits string overloads such as
        /// StartsWith(string). In a URI, # begins the fragment, so a hashtag carried inside a URL
        /// has to be percent-encoded as %23, or everything from it onward leaves the path and
        /// query.
        /// </summary>
        public const string START_HASHTAG = "#";
        /// <summary>
        /// Also a one-character string. Unlike #, @ is allowed in a URI path, but inside the
        /// authority it separates user information from the host, so where it is placed in a URL
        /// matters.
        /// </summary>
        public const string START_MENTION = "@";

        /// <summary>
        /// A language tag with a region part. Compared as text it does not equal en, and an ordinal
        /// comparison also tells it apart from en-us.
        /// </summary>
        public const string DEFAULT_LANGUAGE  = "en-US";

        /// <summary>
        /// HTTP treats header names as case-insensitive, so this exact casing is not guaranteed on
        /// a received request.
        /// </summary>
        public const string IMPERSONATION_HEADER_NAME = "X-Impersonation-Id";

        #region Span

        /// <summary>
        /// The two heights are separate ints in the same unit, and nothing links them. Stacking
        /// both bars takes 50 + 20 = 70 of that unit.
        /// </summary>
        public const int NAVIGATIONBAR_HEIGHT = 50;
        public const int TOOLBAR_HEIGHT = 20;

        #endregion

        /// <summary>
        /// One uppercase letter O, not the digit zero. An ordinal comparison is case-sensitive, so
        /// a lowercase o does not match.
        /// </summary>
        public const string TIPO_CENTRO_TRABAJO_OFICINA = "O";
        /// <summary>
        /// Held as a string, so it is compared as text, and a padded or numeric form will not
        /// match. The same applies to KOREA_COUNTRY_ID.
        /// </summary>
        public const string CODIGO_ESPANYA = "11";

        #region AppCenter
        public const string APPCENTER_KEY_ANDROID = "YOUR_APPCENTER_ANDROID_KEY";
        public const string APPCENTER_KEY_IOS = "YOUR_APPCENTER_IOS_KEY";

        #endregion AppCenter

        #region InDigital

        public const string ALBEVIO_KEY_ANDROID = "YOUR_ALBEVIO_ANDROID_KEY";
        public const string ALBEVIO_KEY_IOS = "YOUR_ALBEVIO_IOS_KEY";
        /// <summary>
        /// Written in the form iOS requires for an app group identifier, starting with group. The
        /// app and an extension share a container only if their entitlements list this same
        /// identifier.
        /// </summary>
        public const string APP_GROUP_IOS = "group.com.example.inet";
        #endregion InDigital

        #region QR_MODULE
        public const string APP_QR_OGANZATIONAL_UNIT = "YOUR_ORGANIZATIONAL_UNIT";
        /// <summary>
        /// A const bool, so an if on it is decided at compile time. With false, the compiler treats
        /// the guarded branch as unreachable and reports a warning for it.
        /// </summary>
        public const bool APP_QR_VALIDATE_TYPE_ID = false;
        /// <summary>
        /// No leading slash, unlike QR_ROUTE.
        /// </summary>
        public const string APP_QR_NOTIFICATION_LINK = "qr";
        #endregion QR_MODULE

        #region TABLON

        public const int TABLON_MAX_EXPIRY_TIME_DEFAULT = 12;

        #endregion TABLON

        #region Keyboard Messaging Center

        /// <summary>
        /// MessagingCenter matches messages by this string. Senders and subscribers must use the
        /// same constant, and no two keys here may share a value.
        /// </summary>
        public const string MESSAGING_CENTER_KEYBOARD = "MESSAGING_CENTER_KEYBOARD";

        #endregion Keyboard Messaging Center

        #region Resizable Page Messaging Center

        /// <summary>
        /// Like the other keys in this run, the value spells out the constant's own name, so each
        /// string is unique as long as the names are. The region labels around these keys do not
        /// affect them.
        /// </summary>
        public const string MESSAGING_CENTER_RESIZABLE_PAGE = "MESSAGING_CENTER_RESIZABLE_PAGE";

        #endregion Keyboard Messaging Center

        #region On Touch Event Messaging Center

        public const string MESSAGING_CENTER_ON_TOUCH_EVENT = "MESSAGING_CENTER_ON_TOUCH_EVENT";

        #endregion On Touch Event Center

        #region Refresh Page Messaging Center

        public const string MESSAGING_CENTER_REFRESH_PAGE = "MESSAGING_CENTER_REFRESH_PAGE";

        #endregion Refresh Page Center

        #region Refresh Page Messaging Center

        /// <summary>
        /// Shares the refresh prefix with MESSAGING_CENTER_REFRESH_PAGE but is a different string.
        /// A subscriber to one therefore does not receive messages sent with the other.
        /// </summary>
        public const string MESSAGING_CENTER_REFRESH_ARTICLE_PAGE = "MESSAGING_CENTER_REFRESH_ARTICLE_PAGE";

        #endregion Refresh Page Center

        #region Update Page Messaging Center

        public const string MESSAGING_CENTER_UPDATE_PAGE = "MESSAGING_CENTER_UPDATE_PAGE";

        #endregion Update Page Center

        #region TappedTopics Messaging Center

        public const string MESSAGING_CENTER_TAPPED_TOPIC = "MESSAGING_CENTER_TAPPED_TOPIC";

        #endregion TappedTopics Center

        #region ZaraDeArTeam Messaging Center

        /// <summary>
        /// The last key of this form in the outer class. Further keys live in the nested Messages
        /// class, and their values carry the same MESSAGING_CENTER_ prefix.
        /// </summary>
        public const string MESSAGING_CENTER_ZDT_STOP_ALL_VIDEO = "MESSAGING_CENTER_ZDT_STOP_ALL_VIDEO";

        #endregion ZaraDeArTeam Messaging Center

        #region ENDPOINTS
        /// <summary>
        /// A scheme prefix only, with no host.
        /// </summary>
        public const string BASE_URL = "https://";

        /// <summary>
        /// No trailing slash, so a path that starts with a slash, such as BASE_INETGECO, can be
        /// appended directly, leaving exactly one slash between host and path.
        /// </summary>
        public const string BASE_URL_GENERAL = "https://inet-mobile.corporate.example";

        /// <summary>
        /// BASE_URL_GENERAL with /api/jsonws appended, so a host change must be made in both.
        /// </summary>
        public const string BASE_URL_LIFERAY = "https://inet-mobile.corporate.example/api/jsonws";
        /// <summary>
        /// Ends without a slash, as do the two host bases below, so the same joining rule holds for
        /// all of them.
        /// </summary>
        public const string BASE_URL_STATIC = "https://static.corporate.example";

        public const string BASE_URL_BRAROVO_COM = "https://www.corporate.example";
        public const string BASE_URL_BRAROVO_CN = "https://www.corporate-cn.example";

        /// <summary>
        /// Leading slash and no trailing slash. Appending it to BASE_URL_GENERAL gives the host
        /// followed by /inetgeco, and a second segment that also starts with a slash keeps single
        /// separators.
        /// </summary>
        public const string BASE_INETGECO = "/inetgeco";
        /// <summary>
        /// Follows the same slash convention as BASE_INETGECO. Either can therefore follow one of
        /// the base addresses without producing a doubled or missing slash.
        /// </summary>
        public const string APIMOBILE_LIFERAY = "/inet-apimobile-web-portlet";

        /// <summary>
        /// A bare host name with no scheme or slash, so it lines up with the Host property of a
        /// Uri, not with a full address string like the BASE_URL values.
        /// </summary>
        public const string DOMAIN_BRAROVO_GRP = "corporate-grp.example";

        /// <summary>
        /// Uppercase. An ordinal comparison with a status text in another case does not match.
        /// </summary>
        public const string PUBLISH_REQUEST_STATUS = "PUBLISHED";

        #endregion ENDPOINTS

        #region Detail modal and Modals
        /// <summary>
        /// A fraction of a height: 0.5 of 800 gives 400. The 0.7 values below give 560 from the
        /// same 800.
        /// </summary>
        public const double IS_COEFFICIENT_HEIGHT = 0.5;
        #endregion

        #region Zara Press Challenge

        /// <summary>
        /// Section names in uppercase; as with PUBLISH_REQUEST_STATUS, ordinal equality needs the
        /// exact case.
        /// </summary>
        public const string ZDT_NEWS_SECTION = "NEWS";
        public const string ZDT_INSTANTS_SECTION = "INSTANTS";
        /// <summary>
        /// Kept separate from JOURNAL_COEFFICIENT_HEIGHT although both are 0.7, so either can
        /// change without the other.
        /// </summary>
        public const double ZDT_COEFFICIENT_HEIGHT = 0.7;
        #endregion

        public const double JOURNAL_COEFFICIENT_HEIGHT = 0.7;

        #region Routes

        /// <summary>
        /// Every public route begins with /public/, so StartsWith on that prefix picks out exactly
        /// this group among the routes declared here.
        /// </summary>
        public const string PUBLIC_HOME_ROUTE = "/public/home";
        public const string PUBLIC_LOGIN_ROUTE = "/public/loginCandidates";
        public const string PUBLIC_ABOUTUS_STORES_ROUTE = "/public/aboutus/stores";
        public const string PUBLIC_ABOUTUS_KNOWUS_ROUTE = "/public/aboutus/knowus";
        public const string PUBLIC_CAREER_QUIZ_ROUTE = "/public/career/quiz";
        public const string PUBLIC_CAREER_VR_ROUTE = "/public/career/vr";
        public const string PUBLIC_NEWS_ROUTE = "/public/news";
        /// <summary>
        /// Extends PUBLIC_NEWS_ROUTE, a pattern repeated through this region. A StartsWith test
        /// with the shorter route also accepts the longer one, so check detail routes first.
        /// </summary>
        public const string PUBLIC_NEWS_DETAIL_ROUTE = "/public/news/detail";
        public const string CHANGE_PASSWORD_ROUTE = "/respass";
        public const string LOGIN_ROUTE = "/login";
        /// <summary>
        /// Begins with LOGIN_ROUTE, so StartsWith with /login accepts this route too, while
        /// LOGOUT_ROUTE does not. This route is not in LIST_OF_ROUTES, though LOGIN_ROUTE is.
        /// </summary>
        public const string LOGIN_FRANCHISEE_ROUTE = "/loginFranchisee";
        public const string HOME_ROUTE = "/home";
        public const string LOGOUT_ROUTE = "/logout";
        public const string PROFILE_ROUTE = "/profile";
        public const string ARTICLES_ROUTE = "/articles";
        public const string ARTICLES_DETAIL_ROUTE = "/articles/detail";
        public const string LANGUAGE_ROUTE = "/language";
        public const string NOTIFICATIONS_ROUTE = "/notifications";
        /// <summary>
        /// Ends in a slash, like INFOGRAPHIC_ROUTE and FORM_ROUTE. OLDAPP_QR_PRE and OLDAPP_QR_PRO
        /// below are this prefix followed by digits.
        /// </summary>
        public const string CUSTOMTEMPLATE_ROUTE = "/customTemplate/";
        public const string MORELESS_ROUTE = "/moreless";
        public const string MORELESS_DETAIL_ROUTE = "/moreless/detail";
        public const string CARDS_ROUTE = "/cards";
        public const string PAYSLIP_ROUTE = "/payslip";
        public const string SOLIDARIUS_ROUTE = "/solidarius";
        public const string SOLIDARIUS_NEWS_ROUTE = "/solidarius/news";
        public const string VIDEO_ROUTE = "/video";
        public const string SEARCH_ROUTE = "/search";
        public const string CLASSIFIEDS_ROUTE = "/classifieds";
        /// <summary>
        /// A route value although its name lacks the _ROUTE suffix. It is listed in LIST_OF_ROUTES.
        /// </summary>
        public const string MAINTENANCE = "/maintenance";
        /// <summary>
        /// Differs from OLDAPP_ALBEVIO_ROUTE only in letter case. An ordinal comparison tells the
        /// two apart, and a case-insensitive one does not.
        /// </summary>
        public const string ALBEVIO_ROUTE = "/albevio";
        public const string LANDING_ROUTE = "/landing";
        public const string FASHION_ROUTE = "/fashionworld";
        public const string FASHION_ROUTE_NEWS = "/fashionworld/news";
        /// <summary>
        /// Same value as FASHION_ROUTE_NEWS, so a string comparison cannot tell these two routes
        /// apart.
        /// </summary>
        public const string FASHION_ROUTE_NEWS_DETAIL = "/fashionworld/news";
        public const string FASHION_ROUTE_HASHTAGS = "/fashionworld/hashtags";
        /// <summary>
        /// A prefix of FASHION_ROUTE_HASHTAGS, which is this value plus a final s, so StartsWith
        /// with this route matches both. FASHION_ROUTE_ICON_DETAIL and FASHION_ROUTE_ICONS pair the
        /// same way.
        /// </summary>
        public const string FASHION_ROUTE_HASHTAG_DETAIL = "/fashionworld/hashtag";
        public const string FASHION_ROUTE_ICONS = "/fashionworld/icons";
        public const string FASHION_ROUTE_ICON_DETAIL = "/fashionworld/icon";
        public const string FASHION_ROUTE_SUMMARY = "/fashionworld/summary";
        public const string FILE_ROUTE = "/file";
        public const string UPDATE_ROUTE = "/update";
        public const string IN_LANDING_ROUTE = "/inlanding";
        /// <summary>
        /// No plain /facilities route is declared in this class, only this detail route.
        /// </summary>
        public const string FACILITIES_DETAIL_ROUTE = "/facilities/detail";
        public const string INQUIETOS_ROUTE = "/inquietos";
        public const string INQUIETOS_DETAIL_ROUTE = "/inquietos/detail";
        #region In Stories

        /// <summary>
        /// The relative routes below need a separator when joined to this one. IN_STORIES_ROUTE +
        /// "/" + INSTORIES_PROFILE_ROUTE gives /instories/profile, while plain concatenation gives
        /// /instoriesprofile. Of this group, only IN_STORIES_ROUTE is in LIST_OF_ROUTES.
        /// </summary>
        public const string IN_STORIES_ROUTE = "/instories";
        /// <summary>
        /// Unlike the routes around them, these values have no leading slash.
        /// INSTORIES_ACTIVATE_USER_ROUTE is the only absolute path in this group.
        /// </summary>
        public const string INSTORIES_NOTIFICATIONS_ROUTE = "notifications";
        public const string INSTORIES_SEARCH_ROUTE = "search";
        public const string INSTORIES_PROFILE_ROUTE = "profile";
        public const string INSTORIES_EXPORT_DATA_ROUTE = "exportData";
        public const string INSTORIES_ACTIVATE_USER_ROUTE = "/instories/activateUser";
        public const string INSTORIES_DETAIL_FEED_ROUTE = "detail";
        public const string INSTORIES_SHARE_IMAGE_ROUTE = "shareImage";

        #endregion

        /// <summary>
        /// Not in LIST_OF_ROUTES.
        /// </summary>
        public const string LEGAL_ROUTE = "/documentslegal";

        /// <summary>
        /// BOARD_ARTICLE_DETAIL_ROUTE and BOARD_EVENT_DETAIL_ROUTE both begin with this value, and
        /// all three are in LIST_OF_ROUTES. Only the two detail routes are also in
        /// LIST_OF_SPECIAL_ROUTES_TO_GA.
        /// </summary>
        public const string BOARDS_ROUTE = "/boards";
        public const string BOARD_ARTICLE_DETAIL_ROUTE = "/boards/article";
        public const string BOARD_EVENT_DETAIL_ROUTE = "/boards/event";

        public const string TRAVELIN_ROUTE = "/travelin";
        public const string TRAVELIN_ARTICLE_DETAIL_ROUTE = "/travelin/article";
        public const string TRAVELIN_CITY_DETAIL_ROUTE = "/travelin/city";
        public const string TRAVELIN_PLACES_ROUTE = "/travelin/places";
        public const string TRAVELIN_PLACES_DETAIL_ROUTE = "/travelin/places/detail";
        /// <summary>
        /// Extends TRAVELIN_CITY_DETAIL_ROUTE by /map, so a prefix test for the city route also
        /// accepts the map route.
        /// </summary>
        public const string TRAVELIN_MAP_DETAIL_ROUTE = "/travelin/city/map";

        /// <summary>
        /// Every route in this group begins with this value. All of them except
        /// ZARAHOME_STAYS_DETAIL_ROUTE are in LIST_OF_ROUTES.
        /// </summary>
        public const string ZARAHOME_HOME_ROUTE = "/zhtaqc";
        public const string ZARAHOME_ARTICLE_DETAIL_ROUTE = "/zhtaqc/article";
        public const string ZARAHOME_NEW_ARTICLE_DETAIL_ROUTE = "/zhtaqc/newArticle";
        public const string ZARAHOME_STAYS_ROUTE = "/zhtaqc/stays";
        /// <summary>
        /// Its value is the stays route plus /category. It and ZARAHOME_STAYS_DETAIL_ROUTE both
        /// begin with ZARAHOME_STAYS_ROUTE.
        /// </summary>
        public const string ZARAHOME_STAY_ROUTE = "/zhtaqc/stays/category";
        public const string ZARAHOME_STAYS_DETAIL_ROUTE = "/zhtaqc/stays/detail";
        public const string ZARAHOME_CUSTOMER_CARE_ROUTE = "/zhtaqc/customercare";
        public const string ZARAHOME_CUSTOMER_CARE_CATEGORY_ROUTE = "/zhtaqc/customercare/category";
        public const string ZARAHOME_TRENDS_ROUTE = "/zhtaqc/trends";
        public const string ZARAHOME_TRENDS_DETAIL_ROUTE = "/zhtaqc/trends/detail";
        public const string ZARAHOME_SUSTAINABILITY_ROUTE = "/zhtaqc/sustainability";
        public const string ZARAHOME_SUSTAINABILITY_DETAIL_ROUTE = "/zhtaqc/sustainability/detail";
        public const string ZARAHOME_WELCOME_HOME_ROUTE = "/zhtaqc/welcomehome";

        /// <summary>
        /// Because of the trailing slash, a path equal to /infographic with nothing after it fails
        /// both equality and StartsWith with this value. An identifier appended after the slash
        /// passes StartsWith.
        /// </summary>
        public const string INFOGRAPHIC_ROUTE = "/infographic/";
        /// <summary>
        /// The trailing slash keeps StartsWith with this value from matching LEGAL_ROUTE, which
        /// begins with the same letters but continues without a slash. This route is not in
        /// LIST_OF_ROUTES.
        /// </summary>
        public const string INFOGRAPHIC_WITH_DOCUMENTS_ROUTE = "/documents/";

        public const string QR_ROUTE = "/qr";

        #region WeShare
        /// <summary>
        /// Each WESHARE route starts with this value, and all eleven are in LIST_OF_ROUTES. None is
        /// in LIST_OF_SPECIAL_ROUTES_TO_GA.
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
        /// <summary>
        /// A route value although its name ends in ACTIVITY rather than ROUTE. It is listed in
        /// LIST_OF_ROUTES like its neighbours.
        /// </summary>
        public const string WESHARE_SHARE_ACTIVITY_ONLINE_ACTIVITY = "/weshare/shareactivity/online";
        public const string WESHARE_SHARE_ACTIVITY_MY_AREA_ROUTE = "/weshare/shareactivity/myarea";

        #endregion

        /// <summary>
        /// Has a trailing slash, so equality with /form fails, and StartsWith passes only when text
        /// follows the slash.
        /// </summary>
        public const string FORM_ROUTE = "/form/";

        #region Stayawake

        public const string STAYAWAKE_HOME_ROUTE = "/stayawake";
        public const string STAYAWAKE_ARTICLE_DETAIL_ROUTE = "/stayawake/article";
        public const string STAYAWAKE_COLLECTIONS_ROUTE = "/stayawake/collections";
        /// <summary>
        /// Begins with STAYAWAKE_COLLECTIONS_ROUTE. It is a different path from
        /// STAYAWAKE_CATEGORY_ROUTE, which sits directly under the home route.
        /// </summary>
        public const string STAYAWAKE_COLLECTION_ROUTE = "/stayawake/collections/category";
        public const string STAYAWAKE_TRENDS_ROUTE = "/stayawake/trends";
        public const string STAYAWAKE_LIFESTYLE_ROUTE = "/stayawake/lifestyle";
        public const string STAYAWAKE_CUSTOMER_EXPERIENCE_ROUTE = "/stayawake/customerexperience";
        public const string STAYAWAKE_CATEGORY_ROUTE = "/stayawake/category";

        #endregion

        #region ZaradeArteam

        public const string ZARADEARTEAM_HOME_ROUTE = "/zaradearteam";
        public const string ZARADEARTEAM_ARTICLE_DETAIL_ROUTE = "/zaradearteam/article";
        public const string ZARADEARTEAM_INSTANTS_ROUTE = "/zaradearteam/instants";
        public const string ZARADEARTEAM_NEWS_ROUTE = "/zaradearteam/news";
        /// <summary>
        /// This route and ZARADEARTEAM_NEWS_ROUTE are in neither route list, while the channel
        /// route beside it is in both.
        /// </summary>
        public const string ZARADEARTEAM_INSTANTS_POST_DETAIL_ROUTE = "/zaradearteam/instants/post";
        public const string ZARADEARTEAM_INSTANTS_CHANNEL_ROUTE = "/zaradearteam/instants/channel";

        #endregion

        #region Locals
        public const string LOCALS_HOME_ROUTE = "/locals";
        public const string LOCALS_ARTICLE_DETAIL_ROUTE = "/locals/article";
        public const string LOCALS_CATEGORY_ROUTE = "/locals/category";
        #endregion

        /// <summary>
        /// Ends like FASHION_ROUTE_SUMMARY, so an EndsWith test with /summary matches both while
        /// equality does not.
        /// </summary>
        public const string SUMMARY_ROUTE = "/summary";

        /// <summary>
        /// Not in LIST_OF_ROUTES, and neither is ALBEVIO_REPLACE_ROUTE_TO_LIBRARY below.
        /// </summary>
        public const string ADMIN_OPTION_NO_ROUTE = "/admin";

        public const string ALBEVIO_REPLACE_ROUTE_TO_LIBRARY = "/corporate";

        #region Journal

        public const string JOURNAL_HOME_ROUTE = "/journal";
        public const string JOURNAL_ARTICLE_DETAIL_ROUTE = "/journal/article";
        public const string JOURNAL_CATEGORY_ROUTE = "/journal/category";
        /// <summary>
        /// Not routes: they have no leading slash, their text is uppercase, and neither appears in
        /// the route lists.
        /// </summary>
        public const string JOURNAL_FAVOURITES_KEY = "FAVOURITES_KEY";
        public const string JOURNAL_MORNING_MEETINGS_KEY = "MORNING_MEETINGS_KEY";

        #endregion

        #region Zara Challenge
        /// <summary>
        /// All four routes here begin with this value.
        /// </summary>
        public const string ZCH_BOOST_HOME_ROUTE = "/zarachallenge";
        public const string ZCH_BOOST_LANDING_ROUTE = "/zarachallenge/landing";
        public const string ZCH_BOOST_VIDEO_ROUTE = "/zarachallenge/video";
        public const string ZCH_BOOST_LEGAL_ROUTE = "/zarachallenge/legal";
        #endregion

        #region Change Maker Challenge
        /// <summary>
        /// Each challenge route is this value plus /challenge and a digit from 1 to 4.
        /// JOINLIFE_CHANGEMAKER_HOME_ROUTE contains /changemaker but does not begin with it, so
        /// StartsWith with this value excludes it while Contains would include it.
        /// </summary>
        public const string CHANGEMAKER_CHALLENGE_HOME_ROUTE = "/changemaker";
        public const string CHANGEMAKER_CHALLENGE_ONE_HOME_ROUTE = "/changemaker/challenge1";
        public const string CHANGEMAKER_CHALLENGE_TWO_HOME_ROUTE = "/changemaker/challenge2";
        public const string CHANGEMAKER_CHALLENGE_THREE_HOME_ROUTE = "/changemaker/challenge3";
        public const string CHANGEMAKER_CHALLENGE_FOUR_HOME_ROUTE = "/changemaker/challenge4";
        #endregion Change Maker Challenge

        #region Join Life Maker Challenge
        public const string JOINLIFE_CHANGEMAKER_HOME_ROUTE = "/joinlife/changemaker";
        /// <summary>
        /// The one route in this group that is not in LIST_OF_ROUTES; the other four begin with it.
        /// </summary>
        public const string JOINLIFE_HOME_ROUTE = "/joinlife";
        public const string JOINLIFE_CHANGEMAKER_INDEX_ROUTE = "/joinlife/changemaker/index";
        public const string JOINLIFE_INDEX_ROUTE = "/joinlife/index";
        public const string JOINLIFE_INDEX_FAQS_ROUTE = "/joinlife/index/faqs";
        #endregion Join Life Maker Challenge

        #endregion Routes

        #region OLDAPP
        public const string OLDAPP_MAIN = "main";
        /// <summary>
        /// OLDAPP_MAIN plus a trailing dot, so a StartsWith test with it does not match the bare
        /// name.
        /// </summary>
        public const string OLDAPP_STATE_MAIN = "main.";
        /// <summary>
        /// Several old routes share values with current ones (articles, article detail, respass,
        /// facilities detail). The string alone does not show which set it came from.
        /// </summary>
        public const string OLDAPP_ARTICLES_ROUTE = "/articles";
        public const string OLDAPP_ARTICLES_DETAIL_ROUTE = "/articles/detail";
        public const string OLDAPP_CUSTOM_VIDEO_TEMPLATE_ROUTE = "/customVideoTemplate";
        /// <summary>
        /// Uses a different word from LOGIN_ROUTE, so neither value matches the other by prefix or
        /// by equality.
        /// </summary>
        public const string OLDAPP_LOGIN_ROUTE = "/signin";
        public const string OLDAPP_NEWS_ROUTE = "/news";
        public const string OLDAPP_NEWS_DETAIL_ROUTE = "/news/detail";
        /// <summary>
        /// Begins with OLDAPP_NEWS_ROUTE with no slash between them, so StartsWith with /news
        /// matches this route as well as OLDAPP_NEWS_DETAIL_ROUTE.
        /// </summary>
        public const string OLDAPP_NEWS_SEARCH_ROUTE = "/newsSearch";
        /// <summary>
        /// A prefix of NOTIFICATIONS_ROUTE, which adds only an s. StartsWith with the old route
        /// therefore also accepts the current one, while equality keeps them apart.
        /// </summary>
        public const string OLDAPP_NOTIFICATION_ROUTE = "/notification";
        public const string OLDAPP_RESPASS_ROUTE = "/respass";
        public const string OLDAPP_ALBEVIO_ROUTE = "/albeVio";
        public const string OLDAPP_SHOP_ROUTE = "/shop";
        public const string OLDAPP_SHOP_DETAIL_ROUTE = "/shop/detail";
        public const string OLDAPP_TABLON_ROUTE = "/tablon";
        public const string OLDAPP_FACILITIES_DETAIL_ROUTE = "/facilities/detail";
        public const string OLDAPP_QR_PRE = "/customTemplate/433927";
        public const string OLDAPP_QR_PRO = "/customTemplate/13269053";

        public const string ANDROID_STORAGE = "/storage";


        #endregion

        public const int WOF_CAROUSEL_SIZE = 10;
        #region Layouts

        #region General

        /// <summary>
        /// Carriage return and line feed, then a second line feed: a line break followed by an
        /// empty line.
        /// </summary>
        public const string CRF = "\r\n\n";
        /// <summary>
        /// Same code as the entry in NOTOSERIF_FONT_LANGUAGES.
        /// </summary>
        public const string GREEK = "el";

        #endregion General

        #region Widgets

        public const string KOREA_COUNTRY_ID = "728";

        #endregion Widgets

        #endregion Layouts

        #region Deep Linking
        /// <summary>
        /// SCHEME_LAUNCH_APP without the ://. URI schemes are case-insensitive by the URI standard,
        /// and this lowercase form is the canonical one that Uri.Scheme returns, so an ordinal
        /// comparison with it works.
        /// </summary>
        public const string  DATA_SCHEME = "inetapp";
        /// <summary>
        /// The link hosts carry no scheme or path, so they line up with the Host property of a
        /// parsed Uri. DNS names are case-insensitive, and Uri.Host returns them in lowercase,
        /// matching these values.
        /// </summary>
        public const string APP_LINK_HOST_NEWSLETTER = "newsletter.corporate.example";
        /// <summary>
        /// Same host as BASE_URL_GENERAL and BASE_URL_LIFERAY.
        /// </summary>
        public const string APP_LINK_HOST_INET_MOBILE = "inet-mobile.corporate.example";
        public const string APP_LINK_HOST_ACADEMY = "academy.corporate.example";
        /// <summary>
        /// Begins with BASE_INETGECO, so the two must change together.
        /// </summary>
        public const string APP_LINK_PATH_MICROSITES = "/inetgeco/1/microsites/";
        /// <summary>
        /// Has slashes at both ends and a literal hyphen segment in the middle. A match needs the
        /// path to hold this exact sequence, including the trailing slash before the next segment.
        /// </summary>
        public const string APP_LINK_PATH_DETAIL_NEWS = "/detail/-/journal_content/";
        #endregion

        #region Font Language List

        /// <summary>
        /// Codes are held exactly as written, and the lists mix two-letter codes with region tags.
        /// DEFAULT_LANGUAGE itself is in none of them; only en, en-AU and en-GB are. No code
        /// appears in two lists.
        /// </summary>
        public static readonly List<string> NOTOSERIF_FONT_LANGUAGES = new List<string> { "ru", "el", "bg", "uk" };
        /// <summary>
        /// Holds bare language codes only, and List.Contains compares whole strings
        /// case-sensitively. A tag such as ja-JP or zh-CN therefore does not match unless it is
        /// first reduced to ja or zh.
        /// </summary>
        public static readonly List<string> SYSTEMSERIF_FONT_LANGUAGES = new List<string> { "ja", "ko", "zh" };
        /// <summary>
        /// Mixes bare codes with region tags, so de matches but de-DE does not, and fr-CA matches
        /// while fr-BE does not. The es-419 entry carries a three-digit region subtag. The list
        /// holds 33 entries, and a Contains lookup walks them in order.
        /// </summary>
        public static readonly List<string> HELVETICA_FONT_LANGUAGES = new List<string>
        {
            "af", "sq",
            "ca",
            "hr", "cs",
            "da", "nl", "en", "en-AU", "en-GB", "et",
            "fi", "fr", "fr-CA",
            "gl", "de",
            "hu",
            "is", "it",
            "lv", "lt",
            "no",
            "pl", "pt", "pt-BR", "pt-PT",
            "ro",
            "sk", "sl", "es", "es-419", "sv",
            "zu"
        };

        #endregion Font Language List

        #region List Of Routes

        /// <summary>
        /// A route is here only if it is listed by name; declaring a constant above does not add
        /// it, and the public routes are absent. FASHION_ROUTE_NEWS and FASHION_ROUTE_NEWS_DETAIL
        /// put the same string in twice: Contains is unaffected, Count is not. readonly fixes only
        /// the reference, so any caller can still change the list at runtime.
        /// </summary>
        public static readonly List<string> LIST_OF_ROUTES = new List<string>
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
            CUSTOMTEMPLATE_ROUTE,
            MORELESS_ROUTE,
            MORELESS_DETAIL_ROUTE,
            CARDS_ROUTE,
            PAYSLIP_ROUTE,
            SOLIDARIUS_ROUTE,
            SOLIDARIUS_NEWS_ROUTE,
            VIDEO_ROUTE,
            SEARCH_ROUTE,
            CLASSIFIEDS_ROUTE,
            MAINTENANCE,
            ALBEVIO_ROUTE,
            IN_STORIES_ROUTE,
            LANDING_ROUTE,
            FASHION_ROUTE,
            FASHION_ROUTE_NEWS,
            FASHION_ROUTE_NEWS_DETAIL,
            FASHION_ROUTE_HASHTAGS,
            FASHION_ROUTE_HASHTAG_DETAIL,
            FASHION_ROUTE_ICONS,
            FASHION_ROUTE_ICON_DETAIL,
            FASHION_ROUTE_SUMMARY,
            FILE_ROUTE,
            UPDATE_ROUTE,
            IN_LANDING_ROUTE,
            FACILITIES_DETAIL_ROUTE,
            INQUIETOS_ROUTE,
            INQUIETOS_DETAIL_ROUTE,
            BOARDS_ROUTE,
            BOARD_ARTICLE_DETAIL_ROUTE,
            BOARD_EVENT_DETAIL_ROUTE,
            TRAVELIN_ROUTE,
            TRAVELIN_ARTICLE_DETAIL_ROUTE,
            TRAVELIN_CITY_DETAIL_ROUTE,
            TRAVELIN_PLACES_ROUTE,
            TRAVELIN_PLACES_DETAIL_ROUTE,
            TRAVELIN_MAP_DETAIL_ROUTE,
            ZARAHOME_HOME_ROUTE,
            ZARAHOME_ARTICLE_DETAIL_ROUTE,
            ZARAHOME_NEW_ARTICLE_DETAIL_ROUTE,
            ZARAHOME_STAYS_ROUTE,
            ZARAHOME_STAY_ROUTE,
            ZARAHOME_CUSTOMER_CARE_ROUTE,
            ZARAHOME_CUSTOMER_CARE_CATEGORY_ROUTE,
            ZARAHOME_TRENDS_ROUTE,
            ZARAHOME_TRENDS_DETAIL_ROUTE,
            ZARAHOME_SUSTAINABILITY_ROUTE,
            ZARAHOME_WELCOME_HOME_ROUTE,
            ZARAHOME_SUSTAINABILITY_DETAIL_ROUTE,
            INFOGRAPHIC_ROUTE,
            QR_ROUTE,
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
            STAYAWAKE_HOME_ROUTE,
            STAYAWAKE_ARTICLE_DETAIL_ROUTE,
            STAYAWAKE_COLLECTIONS_ROUTE,
            STAYAWAKE_COLLECTION_ROUTE,
            STAYAWAKE_TRENDS_ROUTE,
            STAYAWAKE_LIFESTYLE_ROUTE,
            STAYAWAKE_CUSTOMER_EXPERIENCE_ROUTE,
            STAYAWAKE_CATEGORY_ROUTE,
            LOCALS_HOME_ROUTE,
            LOCALS_ARTICLE_DETAIL_ROUTE,
            LOCALS_CATEGORY_ROUTE,
            ZARADEARTEAM_HOME_ROUTE,
            ZARADEARTEAM_ARTICLE_DETAIL_ROUTE,
            ZARADEARTEAM_INSTANTS_ROUTE,
            ZARADEARTEAM_INSTANTS_CHANNEL_ROUTE,
            SUMMARY_ROUTE,
            JOURNAL_HOME_ROUTE,
            JOURNAL_ARTICLE_DETAIL_ROUTE,
            JOURNAL_CATEGORY_ROUTE,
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
            JOINLIFE_CHANGEMAKER_INDEX_ROUTE
        };

        #region Views Google Analytics

        /// <summary>
        /// This is not a subset of LIST_OF_ROUTES: the ZCH_BOOST video and legal routes appear only
        /// here. Like the list above, its contents can be changed at runtime.
        /// </summary>
        public static readonly List<string> LIST_OF_SPECIAL_ROUTES_TO_GA = new List<string>
        {
            ARTICLES_DETAIL_ROUTE,
            MORELESS_DETAIL_ROUTE,
            FASHION_ROUTE_NEWS,
            FASHION_ROUTE_HASHTAG_DETAIL,
            FASHION_ROUTE_ICON_DETAIL,
            FASHION_ROUTE_SUMMARY,
            INQUIETOS_DETAIL_ROUTE,
            BOARD_ARTICLE_DETAIL_ROUTE,
            BOARD_EVENT_DETAIL_ROUTE,
            TRAVELIN_ARTICLE_DETAIL_ROUTE,
            TRAVELIN_CITY_DETAIL_ROUTE,
            TRAVELIN_MAP_DETAIL_ROUTE,
            TRAVELIN_PLACES_DETAIL_ROUTE,
            ZARAHOME_ARTICLE_DETAIL_ROUTE,
            ZARAHOME_NEW_ARTICLE_DETAIL_ROUTE,
            ZARAHOME_STAY_ROUTE,
            ZARAHOME_TRENDS_DETAIL_ROUTE,
            ZARAHOME_SUSTAINABILITY_DETAIL_ROUTE,
            STAYAWAKE_ARTICLE_DETAIL_ROUTE,
            STAYAWAKE_COLLECTION_ROUTE,
            STAYAWAKE_CATEGORY_ROUTE,
            LOCALS_ARTICLE_DETAIL_ROUTE,
            LOCALS_CATEGORY_ROUTE,
            ZARADEARTEAM_HOME_ROUTE,
            ZARADEARTEAM_ARTICLE_DETAIL_ROUTE,
            ZARADEARTEAM_INSTANTS_ROUTE,
            ZARADEARTEAM_INSTANTS_CHANNEL_ROUTE,
            JOURNAL_ARTICLE_DETAIL_ROUTE,
            JOURNAL_CATEGORY_ROUTE,
            ZCH_BOOST_HOME_ROUTE,
            ZCH_BOOST_LANDING_ROUTE,
            ZCH_BOOST_VIDEO_ROUTE,
            ZCH_BOOST_LEGAL_ROUTE,
            CHANGEMAKER_CHALLENGE_HOME_ROUTE,
            CHANGEMAKER_CHALLENGE_ONE_HOME_ROUTE,
            CHANGEMAKER_CHALLENGE_TWO_HOME_ROUTE,
            CHANGEMAKER_CHALLENGE_THREE_HOME_ROUTE,
            CHANGEMAKER_CHALLENGE_FOUR_HOME_ROUTE
        };

        #endregion Views Google Analytics

        #endregion List Of Routes

        /// <summary>
        /// MessagingCenter keys.
        /// </summary>
        public static class Messages
        {
            /// <summary>
            /// Nested, so callers write Constants.Messages followed by the member name. Each value
            /// is MESSAGING_CENTER_ followed by the constant's name, the pattern the outer keys
            /// use, so none collides with them.
            /// </summary>
            public const string BOOST_THE_CHANGE_SEND_PHOTO = "MESSAGING_CENTER_BOOST_THE_CHANGE_SEND_PHOTO";
            /// <summary>
            /// Extends the value of BOOST_THE_CHANGE_SEND_PHOTO by _GALLERY. They are still
            /// different strings, so they are different keys.
            /// </summary>
            public const string BOOST_THE_CHANGE_SEND_PHOTO_GALLERY = "MESSAGING_CENTER_BOOST_THE_CHANGE_SEND_PHOTO_GALLERY";
            public const string BOOST_THE_CHANGE_CAN_GO_NEXT = "MESSAGING_CENTER_BOOST_THE_CHANGE_CAN_GO_NEXT";
        }
    }
}
