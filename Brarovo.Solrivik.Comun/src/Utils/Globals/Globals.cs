using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Comun.Utils.Globals
{
    /// <summary>
    /// App-wide state shared by every module: screen metrics set by the platform at start, the
    /// environment chosen at start and flags set along the session.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// Environment whose configuration is loaded; ConfigurationFacade.Init sets it.
        /// </summary>
        public static EnvironmentEnum Environment { get; set; }

        /// <summary>
        /// Screen size in device-independent units; the platform sets them at start.
        /// </summary>
        public static int ScreenWidth { get; set; }

        public static int ScreenHeight { get; set; }

        /// <summary>
        /// Screen size in physical pixels; the platform sets them at start.
        /// </summary>
        public static int ScreenWidthPx { get; set; }

        public static int ScreenHeightPx { get; set; }

        public static int StatusBarHeight { get; set; }

        /// <summary>
        /// Url the app was opened with (a link or a push), read once the app starts.
        /// </summary>
        public static string ExternalUrl { get; set; }

        /// <summary>
        /// Set when a link opened the app on a section that must return to it afterwards.
        /// </summary>
        public static bool FromAlbeVio { get; set; }

        /// <summary>
        /// True while the session holds OpenID tokens: Liferay and GraphQL calls then carry the
        /// Bearer token instead of the Basic credentials.
        /// </summary>
        public static bool IsOpenIdAuth
        {
            get { return CredentialsService.HasAccessToken(); }
        }

        /// <summary>
        /// True when the session authenticates through OpenAM oAuth (Bearer) instead of Basic.
        /// </summary>
        public static bool IsOpenAMoAuth { get; set; }

        /// <summary>
        /// Set once the GraphQL back-end has answered the first ping of the session.
        /// </summary>
        public static bool HasPing { get; set; }

        /// <summary>
        /// Set at login from the user's data.
        /// </summary>
        public static bool IsFranchisee { get; set; }

        /// <summary>
        /// Set when the captcha has been solved.
        /// </summary>
        public static bool IsAuthOk { get; set; }

        /// <summary>
        /// Bullet image of the lists in an article body.
        /// </summary>
        public static string ImageListBodyArticle { get; set; }

        /// <summary>
        /// InStories data-saving mode, read from the user's preferences.
        /// </summary>
        public static bool DataSavingInStories { get; set; }

        /// <summary>
        /// InStories feed: position reached in each video, by video id.
        /// </summary>
        public static Dictionary<string, int> FeedVideoInStories { get; set; } = new Dictionary<string, int>();
    }
}
