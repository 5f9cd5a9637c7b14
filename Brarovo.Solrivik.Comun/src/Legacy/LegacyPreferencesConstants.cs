/*
 * Keys under which the legacy app's preferences are read. The protected constructor prevents
 * direct instantiation while the values are used statically.
 */
namespace Brarovo.Solrivik.Comun.Legacy
{
    public class LegacyPreferencesConstants
    {
        protected LegacyPreferencesConstants()
        {
        }

        public static readonly string LEGACY_LOGIN_DATA = "login-data";
        public static readonly string LEGACY_UUID_DATA = "inet-uuid";
        public static readonly string LEGACY_FINGERPRINT_ACTIVATED = "fingerprint-activated";
    }
}
