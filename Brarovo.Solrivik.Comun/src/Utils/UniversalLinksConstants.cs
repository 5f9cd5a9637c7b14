/*
 * Holds three host names and three path prefixes as constants. The hosts carry no scheme, and
 * every path begins with a slash, so a host and a path join without an extra separator.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    public static class UniversalLinksConstants
    {
        public const string APP_LINK_HOST_NEWSLETTER = "newsletter.portal.example";
        public const string APP_LINK_HOST_INET_MOBILE = "inet-mobile.portal.example";
        public const string APP_LINK_HOST_ACADEMY = "onacademy.portal.example";
        public const string APP_LINK_PATH_MICROSITES = "/inetgeco/1/microsites/";
        public const string APP_LINK_PATH_DETAIL_NEWS = "/detail/-/journal_content/";
        public const string APP_LINK_PATH_OPENAM_AUTH = "/openam/XUI";
    }
}
