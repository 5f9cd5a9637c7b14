/*
 * Central list of preference keys, each paired with a flag marking it as an environment
 * preference. Preference is an immutable pair, and PreferencesKeys creates one per key in static
 * readonly fields, so code that reads or writes settings refers to these fields instead of
 * repeating the strings. The key text, not the field name, identifies the stored entry.
 */
namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Both properties are set only in the constructor and have no setters, so the shared static
    /// instances cannot be changed by callers.
    /// </summary>
    public class Preference
    {
        public string Value { get; }
        /// <summary>
        /// Carried exactly as passed; this class attaches no behavior to it, so its effect depends
        /// on the code that reads the preferences.
        /// </summary>
        public bool IsEnviromentPreference { get; }

        public Preference(string value, bool isEnviromentPreference)
        {
            Value = value;
            IsEnviromentPreference = isEnviromentPreference;
        }
    }

    /// <summary>
    /// Each key text must stay unique across the fields, since two fields with the same text would
    /// read and write one stored entry.
    /// </summary>
    public static class PreferencesKeys
    {
        /// <summary>
        /// Field names and key texts do not always match, for example REGISTER_DEVICE uses
        /// "registered-device" and MENU_USER_FAVORITES uses "userFavorites"; renaming a field is
        /// harmless, but changing a key text leaves values saved under the old text out of reach of
        /// these fields.
        /// </summary>
        public static readonly Preference MANUAL_LANGUAGE = new Preference("manual-language", true);

        public static readonly Preference ENVIRONMENT = new Preference("environment", true);

        public static readonly Preference REGISTER_DEVICE = new Preference("registered-device", true);

        public static readonly Preference REGISTER_DEVICE_DATA = new Preference("register-device-data", true);

        public static readonly Preference LOGIN_DATA = new Preference("login-data", true);

        public static readonly Preference INSTORIES_USER_DATA = new Preference("instories-user-data", true);

        public static readonly Preference INET_GECO_USER_DATA = new Preference("inet-geco-user-data", true);

        public static readonly Preference CONFIGURATION = new Preference("inet-configuration-pro", true);

        public static readonly Preference FINGERPRINT_ACTIVATED = new Preference("fingerprint-activated", true);

        public static readonly Preference FACEID_ACTIVATED = new Preference("faceid-activated", true);

        public static readonly Preference MENU_USER_FAVORITES = new Preference("userFavorites", true);

        public static readonly Preference FRIENDLY_URLS = new Preference("inet-friendly-url", true);

        public static readonly Preference LOGIN_USER_FRANCHISEE = new Preference("login-user-franchisee", true);

        public static readonly Preference LOGIN_USER_CANDIDATE = new Preference("login-user-candidate", true);

        public static readonly Preference CARDS = new Preference("cards", true);

        public static readonly Preference VERSION_UPDATE = new Preference("inet-version-update", true);

        /// <summary>
        /// Created with false, unlike most keys here, so a new key needs its flag chosen on purpose
        /// rather than copied from the line above.
        /// </summary>
        public static readonly Preference PASSWORD_LAST_CHANGED = new Preference("password-last-change", false);

        public static readonly Preference ONBOARDING_VIEWED = new Preference("onboarding-viewed", true);

        public static readonly Preference INSTORIES_ONBOARDING_ACCEPTED = new Preference("instories-onboarding-accepted", true);

        public static readonly Preference INSTORIES_LAST_OPENING_DATE = new Preference("instories-last-opening-date", true);

        public static readonly Preference TRAVELIN_CITIES_OPENED = new Preference("travelin-cities-opened", false);

        public static readonly Preference QR_INFORMATIVE_PAGE_HAS_BEEN_OPENED = new Preference("qr-informative-page-has-been-opened", false);

        public static readonly Preference PASSBOOK_SERIAL_NUMBER = new Preference("passbook-serial-number", true);

        public static readonly Preference WESHARE_LEGAL_DOCUMENTS_ACCEPTED = new Preference("weshare-legal-documents-accepted", false);

        public static readonly Preference WESHARE_LAST_OPENING_DATE = new Preference("weshare-last-opening-date", true);

        public static readonly Preference IOS13_BACKGROUND_LOCATION_PERMISSIONS_ARE_DEFINITIVE = new Preference("ios13-background-location-permissions-are-definitive", true);

        public static readonly Preference PROFILE_IS_ADMIN = new Preference("profile-is-admin", false);

        public static readonly Preference HOME_ARTICLES_CACHE = new Preference("home-articles-cache", true);

        public static readonly Preference HOME_CARDS_CACHE = new Preference("home-cards-cache", true);

        public static readonly Preference HOME_SHORTCUTS_CACHE = new Preference("home-shortcuts-cache", true);

        public static readonly Preference MENU_CACHE = new Preference("menu-cache", true);

        public static readonly Preference ZDT_CHANNELS_CACHE = new Preference("zdt-channels-cache", true);

        public static readonly Preference ZDT_CHANNELS_ITEMS_CACHE = new Preference("zdt-channels-items-cache", true);

        public static readonly Preference CONNECTION_MANAGER_LAST_CHECK_DATE = new Preference("connection-manager-last-check-date", true);

        public static readonly Preference COUNT_APP_LOADED = new Preference("count-app-loaded", false);

        public static readonly Preference LAST_VERSION_ASKED = new Preference("last-version-asked", false);

        public static readonly Preference DATA_SAVING_INESTORIES = new Preference("data-saving-inestories", false);

        /// <summary>
        /// Consent to the analytics cookie category (SolviTro); the app starts its trackers only
        /// when it is true.
        /// </summary>
        public static readonly Preference ACCEPT_COOKIES_CATEGORY_ANALYTICS = new Preference("accept-cookies-category-analytics", true);
    }
}
