/*
 * Gives failure cases fixed integer codes, so callers can report or compare errors by number
 * rather than by message text.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Numeric error codes that identify failures. Codes start at 1001; the forbidden-word code
    /// stands apart at 1200. Keep the values unique.
    /// </summary>
    public static class CodeError
    {
        /// <summary>
        /// These are const, so each value is compiled into any assembly that uses it; changing a
        /// value takes effect there only after that assembly is rebuilt.
        /// </summary>
        public const int OIM_NO_CONNECTION_ERROR = 1001;

        public const int GET_FULL_SCREEN_NAME_NO_CONNECTION_ERROR = 1002;

        public const int GET_FULL_SCREEN_NAME_DATA_ERROR = 1003;

        public const int CHANGE_IMAGE_PROFILE_ERROR = 1004;

        public const int PESONAL_AREA_AUTH_ERROR = 1005;

        public const int PESONAL_AREA_CONNECTION_ERROR = 1006;

        public const int LIFERAY_AUTH_ERROR = 1007;

        public const int LIFERAY_CONNECTION_ERROR = 1008;

        public const int LIFERAY_GENERIC_ERROR = 1009;

        public const int GECO_AUTH_ERROR = 1010;

        public const int GECO_CONNECTION_ERROR = 1011;

        public const int GECO_GENERIC_ERROR = 1012;

        public const int GECO_USER_DATA_ERROR = 1013;

        public const int OPENID_ERROR = 1014;

        public const int CANDIDTATES_NO_CONNECTION_ERROR = 1015;

        public const int WESHARE_NO_OAUTH_SESSION_ERROR = 1016;

        /// <summary>
        /// This code is 184 above the last sequential value, 1016, which leaves 1017 through 1199
        /// free for further sequential codes.
        /// </summary>
        public const int GECO_FORBIDDEN_WORD_ERROR = 1200;
    }
}
