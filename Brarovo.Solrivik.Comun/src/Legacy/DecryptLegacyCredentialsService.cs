/*
 * Recovers credentials stored by the legacy app and moves them into CredentialsService. Presence
 * is checked first: login data and UUID data must exist, plus a stored PIN if fingerprint unlock
 * was on. Decryption uses a PIN typed by the user or, for biometrics, the stored legacy PIN. On
 * success every legacy preference is removed, so a later presence check finds nothing.
 */
using Brarovo.Solrivik.Comun.Services;
using System;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Legacy
{
    public class DecryptLegacyCredentialsService
    {
        protected DecryptLegacyCredentialsService()
        {
        }

        /// <summary>
        /// Returns false without attempting decryption when no legacy data is present.
        /// </summary>
        public static bool DecryptWithPin(string pin)
        {
            return LegacyCredentialsPresent() && InternalDecryption(pin);
        }

        public static bool DecryptWithBiometrics()
        {
            return DecryptWithPin(DependencyService.Get<ILegacyPreferencesService>().GetLegacyPin());
        }

        /// <summary>
        /// Any exception while reading wipes every legacy preference and reports absence, so the
        /// same failing data is not read again.
        /// </summary>
        public static bool LegacyCredentialsPresent()
        {
            var legacyPreferencesService = DependencyService.Get<ILegacyPreferencesService>();
            try
            {
                var legacyLoginData = legacyPreferencesService.GetKey<LegacyLoginData>(LegacyPreferencesConstants.LEGACY_LOGIN_DATA);
                var uuidData = legacyPreferencesService.GetKey<LegacyUUID>(LegacyPreferencesConstants.LEGACY_UUID_DATA);

                var pinOk = true;

                // Passes true so that LegacyFingerprintWasActivated does not call back into this
                // method, which would otherwise recurse without end.
                if (LegacyFingerprintWasActivated(true))
                {
                    pinOk = !String.IsNullOrWhiteSpace(legacyPreferencesService.GetLegacyPin());
                }

                return legacyLoginData != null && uuidData != null && pinOk;
            }
            catch (Exception)
            {
                legacyPreferencesService.RemoveAll();
                return false;
            }
        }

        /// <summary>
        /// With dataChecked false, legacy data must be present first; the fingerprint flag alone is
        /// not enough.
        /// </summary>
        public static bool LegacyFingerprintWasActivated(bool dataChecked = false)
        {
            var activatedAndLoggued = dataChecked || LegacyCredentialsPresent() ;

            if (activatedAndLoggued)
            {
                activatedAndLoggued = DependencyService.Get<ILegacyPreferencesService>().GetBooleanRawKey(LegacyPreferencesConstants.LEGACY_FINGERPRINT_ACTIVATED);
            }

            return activatedAndLoggued;
        }

        /// <summary>
        /// A wrong PIN makes Decryption throw, and missing data throws a null reference. Either way
        /// this returns false and keeps the legacy data for another attempt.
        /// </summary>
        protected static bool InternalDecryption(string pin)
        {
            try
            {
                var legacyPreferencesService = DependencyService.Get<ILegacyPreferencesService>();
                var loginData = legacyPreferencesService.GetKey<LegacyLoginData>(LegacyPreferencesConstants.LEGACY_LOGIN_DATA);
                var uuidData = legacyPreferencesService.GetKey<LegacyUUID>(LegacyPreferencesConstants.LEGACY_UUID_DATA);

                DecryptionOutput decryptionOutput = Decryption.DecryptLegacyCredentials(new DecryptionInput()
                {
                    StartCode = pin,
                    UUID = uuidData.Uuid,
                    UUIDName = uuidData.UuidName,
                    EncryptedUsername = loginData.Username,
                    EncryptedPasswod = loginData.Password
                });

                CredentialsService.SetCredentials(decryptionOutput.Username, decryptionOutput.Password);
                CredentialsService.Pin = pin;

                // Runs only after the credentials and PIN are set, so a failure above leaves the
                // legacy store intact.
                legacyPreferencesService.RemoveAll();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
