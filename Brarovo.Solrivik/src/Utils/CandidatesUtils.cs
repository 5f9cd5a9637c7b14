/*
 * Looks up a user-facing message for a CandidatesException by its return code and returns it as a
 * string. The code is read from the exception, matched against a fixed set of string cases, and
 * each matching case takes one text resource. The class is static and holds no state, so calls are
 * independent and can come in any order.
 */
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Utils
{
    /// <summary>
    /// Maps job-application error codes to localized text.
    /// </summary>
    public static class CandidatesUtils
    {
        /// <summary>
        /// Codes are compared as exact strings "100" to "118"; any other code, including null,
        /// gives an empty string. A null exception argument throws.
        /// </summary>
        public static string ExceptionCodeTranslation(CandidatesException exception)
        {
            var message = string.Empty;

            // A switch on a string matches exactly and is case-sensitive, so "0105" or "105 " with
            // a trailing space reach the default branch. For example, "105" selects
            // inet_candidates_errorcode_105.
            switch (exception.ReturnCode)
            {
                case "100":
                    // Each case reads its resource only when it matches. A new code needs both a
                    // case here and a matching resource entry.
                    message = TextResources.inet_candidates_errorcode_100;
                    break;
                case "101":
                    message = TextResources.inet_candidates_errorcode_101;
                    break;
                case "102":
                    message = TextResources.inet_candidates_errorcode_102;
                    break;
                case "103":
                    message = TextResources.inet_candidates_errorcode_103;
                    break;
                case "104":
                    message = TextResources.inet_candidates_errorcode_104;
                    break;
                case "105":
                    message = TextResources.inet_candidates_errorcode_105;
                    break;
                case "106":
                    message = TextResources.inet_candidates_errorcode_106;
                    break;
                case "107":
                    message = TextResources.inet_candidates_errorcode_107;
                    break;
                case "108":
                    message = TextResources.inet_candidates_errorcode_108;
                    break;
                case "109":
                    message = TextResources.inet_candidates_errorcode_109;
                    break;
                case "110":
                    message = TextResources.inet_candidates_errorcode_110;
                    break;
                case "111":
                    message = TextResources.inet_candidates_errorcode_111;
                    break;
                case "112":
                    message = TextResources.inet_candidates_errorcode_112;
                    break;
                case "113":
                    message = TextResources.inet_candidates_errorcode_113;
                    break;
                case "114":
                    message = TextResources.inet_candidates_errorcode_114;
                    break;
                case "115":
                    message = TextResources.inet_candidates_errorcode_115;
                    break;
                case "116":
                    message = TextResources.inet_candidates_errorcode_116;
                    break;
                case "117":
                    message = TextResources.inet_candidates_errorcode_117;
                    break;
                case "118":
                    message = TextResources.inet_candidates_errorcode_118;
                    break;
                // Unknown codes leave message as the empty string set before the switch.
                default:
                    break;
            }
            // One exit point, so the result is either the matched resource text or the initial
            // empty string.
            return message;
        }
    }
}
