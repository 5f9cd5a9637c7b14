/*
 * Decides whether a URI should trigger an in-app action and runs that action. ContainsAppAction
 * accepts a URI when its scheme is one of the seven listed schemes or its full text contains
 * "download". ExecuteAppAction passes the URI to UriToWebCallbackFactory.CreateWebCallback and
 * invokes the returned callback's Action with null. The nested constants are shared with that
 * factory, which also uses the host and extension values to choose a callback.
 */
using System;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Utils;
using static Brarovo.Solrivik.Comun.Services.NativeLogService;
using static Brarovo.Solrivik.Services.UriToWebCallbackFactory;

namespace Brarovo.Solrivik.Services
{
    public class ActionableUriService : IActionableUriService
    {
        /// <summary>
        /// A gap-iab URI whose host matches neither of the two host constants still returns true
        /// here, but the factory then yields an EmptyCallback for it.
        /// </summary>
        public bool ContainsAppAction(Uri uri) => ContainsValidScheme(uri) || ContainsDownloadableFile(uri);

        /// <summary>
        /// Null is passed as the action argument, so any callback reached this way must work
        /// without a payload.
        /// </summary>
        public void ExecuteAppAction(Uri uri) => CreateWebCallback(uri).Action(null);

        bool ContainsValidScheme(Uri uri) => uri.Scheme.AreAnyEqualString(ActionableUriServiceConstants.GAP_IAB_SCHEME,
                                                                          ActionableUriServiceConstants.WHATSAPP_SCHEME,
                                                                          ActionableUriServiceConstants.MAPS_SCHEME, 
                                                                          ActionableUriServiceConstants.PHONE_SCHEME, 
                                                                          ActionableUriServiceConstants.SMS_SCHEME,
                                                                          ActionableUriServiceConstants.MAIL_SCHEME,
                                                                          ActionableUriServiceConstants.MARKET_SCHEME);

        public bool ContainsDownloadableFile(Uri uri) => uri.ToString().Contains(ActionableUriServiceConstants.DOWNLOADABLE_FILE);

        public static class ActionableUriServiceConstants
        {
            // SCHEMES
            public const string GAP_IAB_SCHEME = "gap-iab";
            public const string WHATSAPP_SCHEME = "whatsapp";
            public const string MAPS_SCHEME = "maps";
            public const string PHONE_SCHEME = "tel";
            public const string SMS_SCHEME = "sms";
            public const string MAIL_SCHEME = "mailto";
            public const string MARKET_SCHEME = "market";

            //EXTERNAL SITES
            public const string DOWNLOADABLE_FILE = "download";

            // HOST
            public const string OPEN_FILE_HOST = "InAppBrowser00001";
            public const string OPEN_IN_APP_HOST = "InAppBrowser00002";

            // EXTENSIONS
            public const string PDF_EXTENSION = "pdf";
            public const string JPEG_EXTENSION = "jpeg";
            public const string AVI_EXTENSION = "avi";
            public const string MP4_EXTENSION = "mp4";
            public const string MPEG_EXTENSION = "x-mpegURL";
        }
    }
}
