/*
 * Holds the string keys that name web callbacks, and each constant's value spells exactly its own
 * name.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public static class CallbackConstants
    {
        /// <summary>
        /// Keys are compared as exact strings, so changing a value breaks any matching that uses
        /// the old text.
        /// </summary>
        public const string NavigateToRoute = "NavigateToRoute";
        public const string OpenExternalWeb = "OpenExternalWeb";
        public const string DownloadDocument = "DownloadDocument";
        /// <summary>
        /// Differs from DownloadDocument only by suffix, so the two keys stay distinct.
        /// </summary>
        public const string DownloadDocumentIonic = "DownloadDocumentIonic";
        public const string ShowVideo = "ShowVideo";
        public const string ShowPopup = "ShowPopup";
        public const string ShowPage = "ShowPage";
        public const string ShowLogin = "ShowLogin";
        /// <summary>
        /// The Open keys below each name a separate external target, such as SMS, phone, map or
        /// mail.
        /// </summary>
        public const string OpenSMS = "OpenSMS";
        public const string OpenPhone = "OpenPhone";
        public const string OpenWhatsapp = "OpenWhatsapp";
        public const string OpenMap = "OpenMap";
        public const string OpenMarket = "OpenMarket";
        public const string OpenMail = "OpenMail";
        public const string OpenPdfFromBase64 = "OpenPdfFromBase64";
        /// <summary>
        /// The three close keys are distinct strings, so a plain close, a modal close and a close
        /// with an article never collide.
        /// </summary>
        public const string CloseWebview = "CloseWebview";
        public const string CloseModalWebview = "CloseModalWebview";
        public const string CloseModalWebviewWithArticle = "CloseModalWebviewWithArticle";
        public const string GetUserData = "GetUserData";
        public const string GetCountries = "GetCountries";
        /// <summary>
        /// These three service keys share a prefix and differ only by suffix, so a prefix test
        /// alone cannot tell them apart.
        /// </summary>
        public const string ExecuteService = "ExecuteService";
        public const string ExecuteServiceFromString = "ExecuteServiceFromString";
        public const string ExecuteServiceJson = "ExecuteServiceJson";
        public const string CallUrl = "CallUrl";
    }
}
