/*
 * Holds only string constants: two embedded resource names ending in .json, and many short
 * camel-case key names. The keys come in runs: each run opens with a constant named by a bare
 * prefix such as GENERAL or OPENID, and the constants after it reuse that prefix. Values such as
 * siteId, structureId and url repeat across runs, so the string alone cannot tell the runs apart;
 * only the prefix in the constant name does. All are const, so C# copies the values into each
 * consuming assembly at compile time, and a changed value takes effect only after those assemblies
 * are rebuilt.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public static class ConfigurationKeys
    {
        /// <summary>
        /// The two resource names differ only in their _pre and _pro endings, mirroring the PRE and
        /// PRO members of EnvironmentEnum; they use the dotted namespace, folder and file form that
        /// .NET gives embedded resources, so moving or renaming a file changes the name it is
        /// compiled under.
        /// </summary>
        public const string FILE_CONFIGURATION_PRE = "Brarovo.Inet.Comun.Resources.configuration_pre.json";
        public const string FILE_CONFIGURATION_PRO = "Brarovo.Inet.Comun.Resources.configuration_pro.json";

        /// <summary>
        /// MOCKUP_MODE has two keys with generic values, value and url; the same url string recurs
        /// under OPENID, TABLON and GENERAL_INETGECO.
        /// </summary>
        public const string MOCKUP_MODE = "mockupMode";
        public const string MOCKUP_MODE_VALUE = "value";
        public const string MOCKUP_MODE_URL = "url";


        /// <summary>
        /// GENERAL opens the largest run, which holds nested prefixes such as GENERAL_IMAGES and
        /// GENERAL_INETGECO further down.
        /// </summary>
        public const string GENERAL = "general";
        public const string GENERAL_MIN_VERSION = "minVersion";

        public const string GENERAL_VERSION_UPDATE = "versionUpdate";
        public const string GENERAL_COUNTRIES_CN = "countriesCn";

        /// <summary>
        /// GENERAL_INETMOBILE_KEY and GENERAL_STATIC_KEY hold key names only, not key values.
        /// </summary>
        public const string GENERAL_INETMOBILE_KEY = "inetmobileKey";

        public const string GENERAL_STATIC_KEY = "staticKey";

        /// <summary>
        /// GENERAL_CN and GENERAL_COM are a pair told apart only by the short values cn and com.
        /// </summary>
        public const string GENERAL_CN = "cn";
        public const string GENERAL_COM = "com";

        public const string GENERAL_LIFERAY = "liferay";


        /// <summary>
        /// Four image keys follow; GENERAL_IMAGE_PROFILE_BACKGROUND holds imageBackgroundProfile,
        /// putting Background before Profile, so it is the value, not the word order in the name,
        /// that any lookup uses.
        /// </summary>
        public const string GENERAL_IMAGES = "images";
        public const string GENERAL_IMAGES_PROFILE = "imagesProfile";
        public const string GENERAL_IMAGE_PROFILE_BACKGROUND = "imageBackgroundProfile";
        public const string GENERAL_IMAGES_URLS = "imageUrls";

        /// <summary>
        /// Legal conditions has two distinct keys, one ending in Url and one in File.
        /// </summary>
        public const string GENERAL_LEGAL_CONDITIONS_URL = "legalConditionsUrl";

        public const string GENERAL_LEGAL_CONDITIONS_FILE = "legalConditionsFile";

        public const string GENERAL_ATTEMPTS = "attempts";

        /// <summary>
        /// Three store keys follow, one each for Android, Baidu and iOS; the three push endpoint
        /// keys under PUSH have the same split.
        /// </summary>
        public const string GENERAL_STORE_ANDROID = "storeAndroid";

        public const string GENERAL_STORE_BAIDU = "storeBaidu";

       public const string GENERAL_STORE_IOS = "storeIos";

        public const string GENERAL_PATHS_SHOW_EXTERNAL = "pathsShowExternal";

        public const string GENERAL_URL_SCHEME_DOMAINS = "urlSchemeDomains";

        public const string GENERAL_ID_CONFIGURATION = "idConfiguration";

        /// <summary>
        /// pageItems and pageItemsTablet differ only by the Tablet suffix, giving the tablet case a
        /// key of its own.
        /// </summary>
        public const string GENERAL_PAGE_ITEMS = "pageItems";

        public const string GENERAL_PAGE_ITEMS_TABLET = "pageItemsTablet";

        /// <summary>
        /// groupId and companyId recur with the same values under PUBLIC as PUBLIC_GROUP_ID and
        /// PUBLIC_COMPANY_ID.
        /// </summary>
        public const string GENERAL_GROUP_ID = "groupId";

        public const string GENERAL_COMPANY_ID = "companyId";

        public const string GENERAL_BASIC_AUTH_HOSTS = "basicAuthHosts";

        /// <summary>
        /// GENERAL_INETGECO is a nested prefix; the three constants after it start with
        /// GENERAL_INETGECO_ and hold url, urlGraphQL and urlImagenes.
        /// </summary>
        public const string GENERAL_INETGECO = "inetgeco";

        public const string GENERAL_INETGECO_URL = "url";

        public const string GENERAL_INETGECO_URL_GRAPHQL = "urlGraphQL";

        /// <summary>
        /// The value urlImagenes does not spell out the constant name's IMAGE_URL; only the value
        /// is ever compared.
        /// </summary>
        public const string GENERAL_INETGECO_IMAGE_URL = "urlImagenes";

        /// <summary>
        /// inetSiteId is a separate string from the plain siteId used by many later runs.
        /// </summary>
        public const string GENERAL_INET_SITE = "inetSiteId";

        public const string GENERAL_BRAROVO_COM_KEY = "brarovoComKey";

        /// <summary>
        /// structureId is also the value of HOME_STRUCTURE_ID and of the STRUCTURE_ID constant in
        /// several later runs.
        /// </summary>
        public const string GENERAL_STRUCTURE_ID = "structureId";

        /// <summary>
        /// OPENID has an endpoint url, a token url, client and scope keys, two grant type keys,
        /// grantTypePass and grantTypeRefreshToken, and a username domain key.
        /// </summary>
        public const string OPENID = "openId";
        public const string OPENID_URL = "url";
        public const string OPENID_URL_TOKEN_AUTH = "urlTokenAuth";
        public const string OPENID_CLIENTID = "clientId";
        public const string OPENID_SCOPE = "scope";
        public const string OPENID_GRANT_TYPE_PASS = "grantTypePass";
        public const string OPENID_GRANT_TYPE_REFRESH_TOKEN = "grantTypeRefreshToken";
        public const string OPENID_DOMAIN_USERNAME = "domainUsername";

        /// <summary>
        /// SOLVITRO nests ANDROID and IOS prefixes whose three keys hold identical values, so
        /// storageLocation, domainIdentifier and apiVersion read the same for either platform; only
        /// the ANDROID or IOS part of the constant name separates them.
        /// </summary>
        public const string SOLVITRO = "solviTro";
        
        public const string SOLVITRO_ANDROID = "android";

        public const string SOLVITRO_ANDROID_STORAGE_LOCATION = "storageLocation";

        public const string SOLVITRO_ANDROID_DOMAIN_IDENTIFIER = "domainIdentifier";

        public const string SOLVITRO_ANDROID_API_VERSION = "apiVersion";

        public const string SOLVITRO_IOS = "ios";

        public const string SOLVITRO_IOS_STORAGE_LOCATION = "storageLocation";

        public const string SOLVITRO_IOS_DOMAIN_IDENTIFIER = "domainIdentifier";

        public const string SOLVITRO_IOS_API_VERSION = "apiVersion";
        
        /// <summary>
        /// Five cookie category keys follow, each ending in CookiesCategoryId and sitting directly
        /// under SOLVITRO rather than under a platform prefix.
        /// </summary>
        public const string SOLVITRO_TECHNICAL_CATEGORYID = "technicalCookiesCategoryId";
        
        public const string SOLVITRO_ANALYTICS_CATEGORYID = "analyticsCookiesCategoryId";
        
        public const string SOLVITRO_FUNCTIONAL_CATEGORYID = "functionalCookiesCategoryId";
        
        public const string SOLVITRO_PUBLICITY_CATEGORYID = "publicityCookiesCategoryId";
        
        public const string SOLVITRO_SOCIAL_CATEGORYID = "socialCookiesCategoryId";

        /// <summary>
        /// CAPTCHA holds three url keys plus lngJCaptcha, the only value in the run that does not
        /// start with url.
        /// </summary>
        public const string CAPTCHA = "captcha";

        public const string CAPTCHA_URL_EXCEEDS_ATTEMPTS = "urlExceedsAttempts";

        public const string CAPTCHA_URL_IFRAME_CAPTCHA = "urlIframeCaptcha";

        public const string CAPTCHA_LNG_JCAPTCHA = "lngJCaptcha";

        public const string CAPTCHA_URL_JCAPTCHA_IMAGE = "urlJCaptchaImage";

        /// <summary>
        /// LANGUAGE holds the available-languages list, the preferred language and a detection url,
        /// then five keys for Chinese variants.
        /// </summary>
        public const string LANGUAGE = "language";
        public const string LANGUAGE_AVAILABLE_LANGUAGE_KEYS = "availableLanguageKeys";
        public const string LANGUAGE_PREFERRED_LANGUAGE = "preferredLanguage";
        public const string LANGUAGE_URL_LOCATION_DETECTION = "urlLocationDetection";
        /// <summary>
        /// Each Chinese variant has a singular key and a plural Languages key with distinct values,
        /// for example chineseSimplified and chineseLanguagesSimplified.
        /// </summary>
        public const string LANGUAGE_CHINESE_LANGUAGE = "chineseLanguage";
        public const string LANGUAGE_CHINESE_SIMPLIFIED = "chineseSimplified";
        public const string LANGUAGE_CHINESE_TRADITIONAL = "chineseTraditional";
        public const string LANGUAGE_CHINESE_LANGUAGES_SIMPLIFIED = "chineseLanguagesSimplified";
        public const string LANGUAGE_CHINESE_LANGUAGES_TRADITIONAL = "chineseLanguagesTraditional";

        /// <summary>
        /// In the PUSH run, senderID keeps a capital ID and datatype is all lower case, so these
        /// two values break the camel-case pattern of their neighbours.
        /// </summary>
        public const string PUSH = "push";
        public const string PUSH_MESSAGING_URL = "messagingUrl";
        public const string PUSH_SENDER_ID = "senderID";
        public const string PUSH_APP = "pushApp";
        public const string PUSH_DATA_TYPE = "datatype";
        /// <summary>
        /// fromTime and toTime form a pair of keys within PUSH.
        /// </summary>
        public const string PUSH_FROM_TIME = "fromTime";
        public const string PUSH_TO_TIME = "toTime";
        /// <summary>
        /// There are three push endpoint keys, for Android, iOS and Baidu, matching the three store
        /// keys under GENERAL.
        /// </summary>
        public const string PUSH_ENDPOINT_ANDROID = "endPointAndroid";
        public const string PUSH_ENDPOINT_IOS = "endPointIos";
        public const string PUSH_ENDPOINT_BAIDU = "endPointBaidu";

        /// <summary>
        /// PERSONAL_AREA holds three url keys plus urlPathDomains.
        /// </summary>
        public const string PERSONAL_AREA = "personalArea";
        public const string PERSONAL_AREA_URL_PAYSLIP = "urlPayslip";
        public const string PERSONAL_AREA_URL_DISCOUNT_CARDS = "urlDiscountCards";
        public const string PERSONAL_AREA_URL_DISCOUNT_MOVEMENTS = "urlDiscountMovements";
        public const string PERSONAL_AREA_URL_PATH_DOMAINS = "urlPathDomains";

        /// <summary>
        /// NOTIFICATION_VERSION holds the bare word version, a separate string from minVersion and
        /// versionUpdate under GENERAL.
        /// </summary>
        public const string NOTIFICATION = "notification";
        public const string NOTIFICATION_VERSION = "version";
        public const string NOTIFICATION_APP_KEY = "appKey";

        /// <summary>
        /// SECURE holds an app key and keyInitialCode; both constants are key names with no secret
        /// values in them.
        /// </summary>
        public const string SECURE = "secure";
        public const string SECURE_APP = "app";
        public const string SECURE_KEY_INITIAL_CODE = "keyInitialCode";

        /// <summary>
        /// USER holds a country key and a minimum-hours key, minHoursChangePass.
        /// </summary>
        public const string USER = "user";
        public const string USER_COUNTRY_USA = "countryUSA";
        public const string USER_MIN_HOURS_CHANGE_PASS = "minHoursChangePass";

        /// <summary>
        /// GOOGLE_ANALYTICS starts with type and account, then lists event keys, with like and
        /// unlike pairs for plain events and comments, then page keys.
        /// </summary>
        public const string GOOGLE_ANALYTICS = "googleAnalytics";
        public const string GOOGLE_ANALYTICS_TYPE = "type";
        public const string GOOGLE_ANALYTICS_ACCOUNT = "account";
        public const string GOOGLE_ANALYTICS_EVENT_LIKE = "eventLike";
        public const string GOOGLE_ANALYTICS_EVENT_UNLIKE = "eventUnlike";
        public const string GOOGLE_ANALYTICS_EVENT_PLAY = "eventPlay";
        /// <summary>
        /// comment and deleteComment sit among the event keys, but their values lack the event
        /// prefix.
        /// </summary>
        public const string GOOGLE_ANALYTICS_COMMENT = "comment";
        public const string GOOGLE_ANALYTICS_DELETE_COMMENT = "deleteComment";
        public const string GOOGLE_ANALYTICS_EVENT_LIKE_COMMENT = "eventLikeComment";
        public const string GOOGLE_ANALYTICS_EVENT_UNLIKE_COMMENT = "eventUnlikeComment";
        public const string GOOGLE_ANALYTICS_PUBLISH = "publish";
        public const string GOOGLE_ANALYTICS_PAGE_CHANGE_PICTURE = "pageChangePicture";
        public const string GOOGLE_ANALYTICS_PAGE_SEARCH = "pageSearch";
        public const string GOOGLE_ANALYTICS_PAGE_MAINTENANCE = "pageMaintenance";
        public const string GOOGLE_ANALYTICS_PAGE_WELCOME = "pageWelcome";
        /// <summary>
        /// GOOGLE_ANALYTICS_PAGE_LOGIN holds plain login, without the page prefix that every other
        /// PAGE constant's value has.
        /// </summary>
        public const string GOOGLE_ANALYTICS_PAGE_LOGIN = "login";
        public const string GOOGLE_ANALYTICS_PAGE_INSTORIES = "pageInStories";
        public const string GOOGLE_ANALYTICS_PAGE_NEWS = "pageNews";

        /// <summary>
        /// MENU holds three layout id keys.
        /// </summary>
        public const string MENU = "menu";
        public const string MENU_LAYOUT_ID = "layoutId";
        public const string MENU_PROFILE_LAYOUT_ID = "profileLayoutId";
        public const string MENU_INSTORIES_SETTINGS_LAYOUT_ID = "instoriesSettingsLayoutId";

        /// <summary>
        /// In HOME, cardsgeco is all lower case, and structureId repeats the value used in many
        /// other runs.
        /// </summary>
        public const string HOME = "home";
        public const string HOME_CAROUSEL_GLOBAL_NEWS_CLASSTYPEID = "carouselGlobalNewsClassTypeId";
        public const string HOME_CAROUSEL_CORPORATE_NEWS_CLASSTYPEID = "carouselCorporateNewsClassTypeId";
        public const string HOME_CAROUSEL_GLOBAL_NEWS_TAGID = "carouselGlobalNewsTagId";
        public const string HOME_CARDS_GECO = "cardsgeco";
        public const string HOME_STRUCTURE_ID = "structureId";
        public const string HOME_SHORTCUTS_STRUCTURE_ID = "shortcutsStructureId";

        /// <summary>
        /// NEWS holds three class type id keys: the plain one, an All variant and a corporate
        /// variant.
        /// </summary>
        public const string NEWS = "news";

        public const string NEWS_CLASSTYPEID = "classTypeIdNews";

        public const string NEWS_CLASSTYPEID_ALL = "classTypeIdNewsAll";

        public const string NEWS_CORPO_CLASSTYPEID = "classTypeIdCorpoNews";


        /// <summary>
        /// IMAGEN has one key, nameFolder.
        /// </summary>
        public const string IMAGEN = "imagen";
        public const string IMAGEN_NAME_FOLDER = "nameFolder";

        /// <summary>
        /// MORELESS holds a vocabulary id key and the listadoClassTypeId key.
        /// </summary>
        public const string MORELESS = "moreless";
        public const string MORELESS_ID_VOCABULARY = "idVocabulary";
        public const string MORELESS_LISTADO_CLASSTYPEID = "listadoClassTypeId";

        /// <summary>
        /// CARDS has one key, typesEcard.
        /// </summary>
        public const string CARDS = "cards";
        public const string CARDS_TYPES_ECARD = "typesEcard";

        /// <summary>
        /// SOLIDARIUS_CLASSTYPEID holds plain classTypeId, a different string from the
        /// classTypeIdNews form used under NEWS.
        /// </summary>
        public const string SOLIDARIUS = "solidarius";
        public const string SOLIDARIUS_TITLE_ID = "titleId";
        public const string SOLIDARIUS_CLASSTYPEID = "classTypeId";
        public const string SOLIDARIUS_BANNERS_CLASSTYPEID = "bannersClassTypeId";

        /// <summary>
        /// TABLON is the longest run after GENERAL. It holds key, url and urlStatic, then image
        /// path keys and a legal terms path, then CSRF header and token names, translation urls, a
        /// contact mail and map-related urls.
        /// </summary>
        public const string TABLON = "tablon";
        public const string TABLON_KEY = "key";
        public const string TABLON_URL = "url";
        public const string TABLON_URL_STATIC = "urlStatic";
        public const string TABLON_IMAGES_PATH_CATEGORIES = "imagesPathCategories";
        public const string TABLON_IMAGES_PATH_ADVERTISEMENTS = "imagesPathAdvertisements";
        public const string TABLON_IMAGES_PATH_ADDITIONAL_FIELDS = "imagesPathAdditionalFields";
        public const string TABLON_LEGAL_TERMS_PATH = "legalTermsPath";
        /// <summary>
        /// csrfHeader and csrfToken are key names; the constants hold no token value.
        /// </summary>
        public const string TABLON_CSRF_HEADER = "csrfHeader";
        public const string TABLON_CSRF_TOKEN = "csrfToken";
        /// <summary>
        /// The two translate url keys differ only in their Google and Baidu endings.
        /// </summary>
        public const string TABLON_TRANSLATE_URL_GOOGLE = "translateUrlGoogle";
        public const string TABLON_TRANSLATE_URL_BAIDU = "translateUrlBaidu";
        public const string TABLON_MAIL_CONTACT = "mailContact";
        public const string TABLON_URL_PLACES = "urlPlaces";
        public const string TABLON_URL_DIRECTIONS = "urlDirections";
        public const string TABLON_URL_STATIC_MAP = "urlStaticMap";
        public const string TABLON_URL_AUTOCOMPLETE = "urlAutocomplete";

        /// <summary>
        /// INSTORIES repeats the siteId and structureId values used by many other runs.
        /// </summary>
        public const string INSTORIES = "instories";
        public const string INSTORIES_SITE_ID = "siteId";
        public const string INSTORIES_STRUCTURE_ID = "structureId";
        public const string INSTORIES_ONBOARDING_STRUCUTURE_ID = "onboardingStructureId";
        public const string INSTORIES_ONBOARDING_LEGAL_CONTENT_ID = "onboardingLegalContentId";
        /// <summary>
        /// The legal content id has four keys: the plain and Kor forms, each repeated with a
        /// lower-case new prefix, as in newonboardingLegalContentId.
        /// </summary>
        public const string INSTORIES_ONBOARDING_LEGAL_CONTENT_ID_KOR = "onboardingLegalContentIdKor";
        public const string INSTORIES_NEW_ONBOARDING_LEGAL_CONTENT_ID = "newonboardingLegalContentId";
        public const string INSTORIES_NEW_ONBOARDING_LEGAL_CONTENT_ID_KOR = "newonboardingLegalContentIdKor";

        /// <summary>
        /// FASHION holds a site id, four structure id keys, one section category id and four
        /// section id keys.
        /// </summary>
        public const string FASHION = "fashion";
        public const string FASHION_SITE_ID = "siteId";
        public const string FASHION_HEADER_STRUCTURE_ID = "headerStructureId";
        public const string FASHION_NEWS_STRUCTURE_ID = "newsStructureId";
        public const string FASHION_HASHTAG_STRUCTURE_ID = "hashtagStructureId";
        public const string FASHION_ICON_STRUCTURE_ID = "iconStructureId";

        /// <summary>
        /// sectionCategoryId recurs with the same value under TRAVELIN, ZH, SA, LO and JOURNAL.
        /// </summary>
        public const string FASHION_SECTION_CATEGORY_ID = "sectionCategoryId";

        /// <summary>
        /// homeSectionId also appears under ZH, SA, LO and JOURNAL, and trendsSectionId under ZH
        /// and SA.
        /// </summary>
        public const string FASHION_HOME_SECTION_ID = "homeSectionId";
        public const string FASHION_NEWS_SECTION_ID = "newsSectionId";
        public const string FASHION_ICONS_SECTION_ID = "iconsSectionId";
        public const string FASHION_TRENDS_SECTION_ID = "trendsSectionId";

        /// <summary>
        /// SUMMARY_IMAGE stands alone, with no prefix run of its own.
        /// </summary>
        public const string SUMMARY_IMAGE = "summaryImage";

        /// <summary>
        /// INQUIETOS has a single structureId key.
        /// </summary>
        public const string INQUIETOS = "inquietos";
        public const string INQUIETOS_STRUCTURE_ID = "structureId";


        /// <summary>
        /// ONBOARDING_LEGAL_CONTENT_ID holds legalContentId, the same value as
        /// ZCH_LEGAL_CONTENT_ID, while INSTORIES uses the longer onboardingLegalContentId.
        /// </summary>
        public const string ONBOARDING = "onboarding";
        public const string ONBOARDING_SITE_ID = "siteId";
        public const string ONBOARDING_STRUCTURE_ID = "structureId";
        public const string ONBOARDING_DATA_CONTENT_ID = "dataContentId";
        public const string ONBOARDING_LEGAL_CONTENT_ID = "legalContentId";

        /// <summary>
        /// FRIENDLY_URLS holds contentId, which is also the value of JOURNAL_CONTENT_ID, and
        /// structureId.
        /// </summary>
        public const string FRIENDLY_URLS = "friendlyUrls";
        public const string FRIENDLY_URLS_CONTENT_ID = "contentId";
        public const string FRIENDLY_URLS_STRUCTURE_ID = "structureId";

        /// <summary>
        /// PUBLIC reuses GENERAL's group and company id values and the shared structureId; its last
        /// six keys come in ES and EN pairs for landing content, about us and quiz.
        /// </summary>
        public const string PUBLIC = "public";
        public const string PUBLIC_GROUP_ID = "groupId";
        public const string PUBLIC_COMPANY_ID = "companyId";
        public const string PUBLIC_STRUCTURE_ID = "structureId";
        public const string PUBLIC_BRAROVO_WORLD_IMAGE = "brarovoWorldImage";
        public const string PUBLIC_BRANDS_IDS = "brandIds";
        /// <summary>
        /// aboutUsarticleId and whoWeArestructureId keep a lower-case letter where the joined words
        /// meet, and the values are matched exactly as written here.
        /// </summary>
        public const string PUBLIC_ABOUT_US_ARTICLE_ID = "aboutUsarticleId";
        public const string PUBLIC_WHO_WE_ARE_STRUCTURE_ID = "whoWeArestructureId";
        public const string PUBLIC_GET_PUBLIC_LANDING_CONTENT_ES = "getPublicLandingContentES";
        public const string PUBLIC_GET_ABOUT_US_ES = "getAboutUsES";
        public const string PUBLIC_GET_QUIZ_ES = "getQuizES";
        public const string PUBLIC_GET_PUBLIC_LANDING_CONTENT_EN = "getPublicLandingContentEN";
        public const string PUBLIC_GET_ABOUT_US_EN = "getAboutUsEN";
        public const string PUBLIC_GET_QUIZ_EN = "getQuizEN";

        /// <summary>
        /// CANDIDATES has one key, endpointCandidates.
        /// </summary>
        public const string CANDIDATES = "candidates";
        public const string CANDIDATES_ENDPOINT = "endpointCandidates";

        /// <summary>
        /// BOARDS holds a site id and article, event and data structure id keys; articleStructureId
        /// recurs under TRAVELIN, ZH, SA, ZDT, LO and JOURNAL.
        /// </summary>
        public const string BOARDS = "boards";
        public const string BOARDS_SITE_ID = "siteId";
        public const string BOARDS_ARTICLE_STRUCTURE_ID = "articleStructureId";
        public const string BOARDS_EVENT_STRUCTURE_ID = "eventStructureId";
        public const string BOARDS_DATA_STRUCTURE_ID = "dataStructureId";


        /// <summary>
        /// TRAVELIN holds a site id, four structure ids and two category ids, then a visitIn
        /// structure id and four section ids ending in In.
        /// </summary>
        public const string TRAVELIN = "travelIn";
        public const string TRAVELIN_SITE_ID = "siteId";
        public const string TRAVELIN_HEADER_STRUCTURE_ID = "headerStructureId";
        public const string TRAVELIN_CITY_STRUCUTURE_ID = "cityStructureId";
        public const string TRAVELIN_PLACE_STRUCTURE_ID = "placeStructureId";
        public const string TRAVELIN_ARTICLE_STRUCTURE_ID = "articleStructureId";

        public const string TRAVELIN_SECTION_CATEGORY_ID = "sectionCategoryId";
        public const string TRAVELIN_CITY_CATEGORY_ID = "cityCategoryId";

        /// <summary>
        /// visitIn has both a structure id key and a section id key, while feelIn, eatIn and stayIn
        /// have only section id keys.
        /// </summary>
        public const string TRAVELIN_VISITIN_STRUCTURE_ID = "visitInStructureId";
        public const string TRAVELIN_VISITIN_SECTION_ID = "visitInSectionId";
        public const string TRAVELIN_FEELIN_SECTION_ID = "feelInSectionId";
        public const string TRAVELIN_EATIN_SECTION_ID = "eatInSectionId";
        public const string TRAVELIN_STAYIN_SECTION_ID = "stayInSectionId";

        /// <summary>
        /// ZH adds stayCategoryId beside the shared sectionCategoryId.
        /// </summary>
        public const string ZH = "zh";
        public const string ZH_SITE_ID = "siteId";

        public const string ZH_SECTION_CATEGORY_ID = "sectionCategoryId";
        public const string ZH_STAY_CATEGORY_ID = "stayCategoryId";


        /// <summary>
        /// Of the six structure id keys, newArticleStructureId sits beside the shared
        /// articleStructureId as a separate string.
        /// </summary>
        public const string ZH_HEADER_STRUCTURE_ID = "headerStructureId";
        public const string ZH_HOME_HEADER_STRUCTURE_ID = "homeHeaderStructureId";
        public const string ZH_ARTICLE_STRUCTURE_ID = "articleStructureId";
        public const string ZH_NEW_ARTICLE_STRUCTURE_ID = "newArticleStructureId";
        public const string ZH_STAY_HEADER_STRUCTURE_ID = "stayHeaderStructureId";
        public const string ZH_CUSTOMER_CARE_ARTICLE_STRUCTURE_ID = "customerCareArticleStructureId";
        /// <summary>
        /// ZH_AMBASSADOR_STRUCTURE_ID holds trendsStructureId, so this constant reads that key even
        /// though the name and the value share no wording.
        /// </summary>
        public const string ZH_AMBASSADOR_STRUCTURE_ID = "trendsStructureId";

        /// <summary>
        /// Six section id keys follow, plus urlWelcomeHome beside welcomeHomeSectionId.
        /// </summary>
        public const string ZH_HOME_SECTION_ID = "homeSectionId";
        public const string ZH_STAYS_SECTION_ID = "staysSectionId";
        public const string ZH_CUSTOMER_CARE_SECTION_ID = "customerCareSectionId";
        public const string ZH_TRENDS_SECTION_ID = "trendsSectionId";
        public const string ZH_SUSTAINABILITY_SECTION_ID = "sustainabilitySectionId";
        public const string ZH_WELCOME_HOME_SECTION_ID = "welcomeHomeSectionId";
        public const string ZH_URL_WELCOME_HOME = "urlWelcomeHome";

        /// <summary>
        /// SA holds site, header and article structure ids, section and collection category ids,
        /// and five section ids.
        /// </summary>
        public const string SA = "sa";
        public const string SA_SITE_ID = "siteId";
        public const string SA_HEADER_STRUCTURE_ID = "headerStructureId";
        public const string SA_ARTICLE_STRUCTURE_ID = "articleStructureId";
        public const string SA_SECTION_CATEGORY_ID = "sectionCategoryId";
        public const string SA_COLLECTION_CATEGORY_ID = "collectionCategoryId";
        public const string SA_HOME_SECTION_ID = "homeSectionId";
        public const string SA_COLLECTIONS_SECTION_ID = "collectionsSectionId";
        public const string SA_CUSTOMER_EXPERIENCE_SECTION_ID = "customerExperienceSectionId";
        public const string SA_TRENDS_SECTION_ID = "trendsSectionId";
        public const string SA_LIFESTYLE_SECTION_ID = "lifestyleSectionId";

        /// <summary>
        /// WESHARE holds two category ids, a directions map url, a legal document content id and a
        /// language category id.
        /// </summary>
        public const string WESHARE = "weshare";
        public const string WESHARE_CARPOOLING_CATEGORY_ID = "carpoolingCategoryId";
        public const string WESHARE_ACTIVITY_CATEGORY_ID = "activityCategoryId";
        public const string WESHARE_DIRECTIONS_MAP_URL_GOOGLE = "directionsMapUrlGoogle";
        public const string WESHARE_LEGAL_DOCUMENT_CONTENT_ID = "legalDocumentContentId";
        public const string WESHARE_LANGUAGE_CATEGORY_ID = "languageCategoryId";

        /// <summary>
        /// The imageNavigationBar value in ZDT recurs under ZCH, CHANGEMAKER and JOINLIFE.
        /// </summary>
        public const string ZDT = "zdt";
        public const string ZDT_SITE_ID = "siteId";
        public const string ZDT_ARTICLE_STRUCTURE_ID = "articleStructureId";
        public const string ZDT_CHANNELS_CONTENT_ID = "channelsContentId";
        public const string ZDT_POST_STRUCTURE_ID = "postStructureId";

        public const string ZDT_IMAGE_NAVIGATION_BAR = "imageNavigationBar";

        /// <summary>
        /// In ZCH, siteId, imageNavigationBar and legalContentId repeat values from other runs,
        /// while challengeStructureId, landingContentId and formTermsStructureId are its own.
        /// </summary>
        public const string ZCH = "zch";
        public const string ZCH_SITE_ID = "siteId";
        public const string ZCH_CHALLENGE_STRUCTURE_ID = "challengeStructureId";
        public const string ZCH_LANDING_CONTENT_ID = "landingContentId";
        public const string ZCH_IMAGE_NAVIGATION_BAR = "imageNavigationBar";
        public const string ZCH_FORM_TERMS_STRUCTURE_ID = "formTermsStructureId";
        public const string ZCH_LEGAL_CONTENT_ID = "legalContentId";

        /// <summary>
        /// LO holds site, header, article, section category and home section keys, all with values
        /// shared by other runs.
        /// </summary>
        public const string LO = "lo";
        public const string LO_SITE_ID = "siteId";
        public const string LO_HEADER_STRUCTURE_ID = "headerStructureId";
        public const string LO_ARTICLE_STRUCTURE_ID = "articleStructureId";
        public const string LO_SECTION_CATEGORY_ID = "sectionCategoryId";
        public const string LO_HOME_SECTION_ID = "homeSectionId";

        /// <summary>
        /// QR holds oldRoute and structureId.
        /// </summary>
        public const string QR = "qr";
        public const string QR_OLD_ROUTE = "oldRoute";
        public const string QR_STRUCTURE_ID = "structureId";

        /// <summary>
        /// INFOGRAFIC has one key, classTypeIdDocuments.
        /// </summary>
        public const string INFOGRAFIC = "infografic";
        public const string INFOGRAFIC_CLASSTYPEID_DOCUMENTS = "classTypeIdDocuments";

        /// <summary>
        /// In JOURNAL, JOURNAL_FAVORITES_SECTIONID_ID holds favoritesSectionId, and the training
        /// cloud has one section id key and one url key.
        /// </summary>
        public const string JOURNAL = "journal";
        public const string JOURNAL_SITE_ID = "siteId";
        public const string JOURNAL_HEADER_STRUCTURE_ID = "headerStructureId";
        public const string JOURNAL_HOME_SECTION_ID = "homeSectionId";
        public const string JOURNAL_MM_SECTION_ID = "mmSectionId";
        public const string JOURNAL_FAVORITES_SECTIONID_ID = "favoritesSectionId";
        public const string JOURNAL_TRAINING_CLOUD_SECTION_ID = "trainingCloudSectionId";
        public const string JOURNAL_TRAINING_CLOUD_SECTION_URL = "trainingCloudUrl";
        public const string JOURNAL_CONTACT_SECTION_ID = "contactSectionId";
        /// <summary>
        /// contactEmail is shared by JOURNAL_CONTACT_EMAIL and JOINLIFE_CONTACT_EMAIL.
        /// </summary>
        public const string JOURNAL_CONTACT_EMAIL = "contactEmail";
        public const string JOURNAL_SECTION_CATEGORY_ID = "sectionCategoryId";
        public const string JOURNAL_ARTICLE_STRUCTURE_ID = "articleStructureId";
        public const string JOURNAL_CONTENT_ID = "contentId";
        /// <summary>
        /// imageDetailNavigationBar is a separate string from the imageNavigationBar key used by
        /// ZDT, ZCH, CHANGEMAKER and JOINLIFE.
        /// </summary>
        public const string JOURNAL_IMAGE_DETAIL_NAVIGATION_BAR = "imageDetailNavigationBar";

        /// <summary>
        /// CHANGEMAKER holds four challenge content id keys worded One to Four, the same count and
        /// wording as the members of the Challenge enum.
        /// </summary>
        public const string CHANGEMAKER = "changemaker";
        public const string CHANGEMAKER_SITE_ID = "siteId";
        public const string CHANGEMAKER_LANDING_ID = "challengeLandingId";
        public const string CHANGEMAKER_STATUS_ID = "challengeStatusId";
        /// <summary>
        /// challengesStatusStructureId is a structure key, separate from challengeStatusId just
        /// above.
        /// </summary>
        public const string CHANGEMAKER_CHALLENGES_STATUS_ID = "challengesStatusStructureId";        
        public const string CHANGEMAKER_CHALLENGE_ONE_CONTENT_ID = "challengeOneContentId";
        public const string CHANGEMAKER_CHALLENGE_TWO_CONTENT_ID = "challengeTwoContentId";
        public const string CHANGEMAKER_CHALLENGE_THREE_CONTENT_ID = "challengeThreeContentId";
        public const string CHANGEMAKER_CHALLENGE_FOUR_CONTENT_ID = "challengeFourContentId";
        /// <summary>
        /// challengeFormTermsStructureId carries a challenge prefix, unlike ZCH's
        /// formTermsStructureId.
        /// </summary>
        public const string CHANGEMAKER_CHALLENGE_FORM_TERMS_STRUCTURE_ID = "challengeFormTermsStructureId";
        public const string CHANGEMAKER_IMAGE_NAVIGATION_BAR = "imageNavigationBar";

        /// <summary>
        /// JOINLIFE holds a site id, index content and structure ids, the image key, a faqs content
        /// id, a contact email and a home content id.
        /// </summary>
        public const string JOINLIFE = "joinlife";
        public const string JOINLIFE_SITE_ID = "siteId";
        public const string JOINLIFE_INDEX_CONTENT_ID = "indexContentId";
        public const string JOINLIFE_INDEX_STRUCTURE_ID = "indexStructureId";
        public const string JOINLIFE_IMAGE_NAVIGATION_BAR = "imageNavigationBar";
        public const string JOINLIFE_FAQS_CONTENT_ID = "faqsContentId";
        public const string JOINLIFE_CONTACT_EMAIL = "contactEmail";
        public const string JOINLIFE_HOME_CONTENT_ID = "homeContentId";

        /// <summary>
        /// CONNECTION_MANAGER holds two wifi SSID keys, a trusted server names key, wifis,
        /// workCenters and a legal conditions url.
        /// </summary>
        public const string CONNECTION_MANAGER = "connectionManager";
        public const string CONNECTION_MANAGER_WIFI_SSID = "wifiSSID";
        public const string CONNECTION_MANAGER_WIFI_NO_AUTH_SSID = "wifiNoAuthSSID";
        public const string CONNECTION_MANAGER_TRUSTED_SERVER_NAMES = "trustedServerNames";
        public const string CONNECTION_MANAGER_WIFIS = "wifis";
        public const string CONNECTION_MANAGER_WORKCENTERS = "workCenters";
        /// <summary>
        /// urlLegalConditions reverses the word order of GENERAL_LEGAL_CONDITIONS_URL's
        /// legalConditionsUrl, so the two are distinct keys.
        /// </summary>
        public const string CONNECTION_MANAGER_URL = "urlLegalConditions";
    }
}
