/*
 * Wraps the CMPSDK consent SDK. InitOTSDKData reads the Android settings from the SolviTro
 * configuration, subscribes to SDK events and starts the SDK. In the init callback it builds a
 * SolviTroInfo from the banner and preference-center data, overlays saved consent statuses, and
 * sends either "OpenSolviTroConsent" or "NoOpenSolviTroConsent" through MessagingCenter. The
 * accept, reject, close and save methods forward to the SDK and then, in a finally block, set the
 * didCollectConsentFromBanner preference to 1. CheckAnalytics stores whether the analytics
 * category is accepted and, if it is, starts tracking and analytics.
 */
using Android.Util;
using Android.Widget;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;
using SolviTro;
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Droid.Services
{
    public class SolviTroService : ISolviTroService
    {
        #region constants

        // Constants for keys to be used in shared preferences 
        public const string PREFERENCE_CONSENT_FROM_BANNER = "didCollectConsentFromBanner";
        #endregion

        /// <summary>
        /// Any exception thrown directly in the try block, such as a missing config key or bad
        /// JSON, sends "NoOpenSolviTroConsent" with an empty SolviTroInfo, so listeners always
        /// receive a reply.
        /// </summary>
        public void InitOTSDKData()
        {
            try
            {
                // The "android" entry holds a JSON string that supplies the storage location,
                // domain identifier and API version passed to the SDK below.
                string solviTro = ((Dictionary<string, object>)ConfigurationFacade.Configuration.SolviTro)["android"].ToString();
                SolviTroConfiguration solviTroConfiguration = JsonConvert.DeserializeObject<SolviTroConfiguration>(solviTro);

                /* Subscribe to the SDK events to detect changes */
                CMPSDK.sharedInstance.SolviTroEventsSubscription += SDK_Event_Handler;
                // The SDK event handler above is added again on every call to this method; the
                // language comes from LocalizeService.
                CMPSDK.sharedInstance.initOTSDKData(solviTroConfiguration.StorageLocation, solviTroConfiguration.DomainIdentifier, LocalizeService.GetLanguage(), solviTroConfiguration.ApiVersion, (initOTSDKDataCallbackPayload callbackPayload) =>
                {
                    // An SDK init failure sends the no-banner message with an empty SolviTroInfo,
                    // and CheckAnalytics is not run.
                    if (callbackPayload.hasException)
                    {
                        MessagingCenter.Instance.Send(new SolviTroInfo(), "NoOpenSolviTroConsent");
                        return;
                    }
                    else
                    {
                        SolviTroInfo solviTroInfo = new SolviTroInfo()
                        {
                            SolviTroBanner = JsonConvert.DeserializeObject<SolviTroBanner>(CMPSDK.sharedInstance.dataForBanner.ToString()),
                            SolviTroPreferenceCenter = JsonConvert.DeserializeObject<SolviTroPreferenceCenter>(CMPSDK.sharedInstance.dataForPreferenceCenter.ToString())
                        };
                        // UpdateSavedConsentValues returns null on any failure, so
                        // SolviTroPreferenceCenter may be null in the message.
                        solviTroInfo.SolviTroPreferenceCenter = UpdateSavedConsentValues(solviTroInfo.SolviTroPreferenceCenter);
                        // The banner opens only when the SDK asks for it and the preference is
                        // still 0, which is also the default when unset. Example: shouldShowBanner
                        // true with the preference at 1 runs CheckAnalytics and sends
                        // "NoOpenSolviTroConsent".
                        if (callbackPayload.shouldShowBanner)
                        {
                            if (Preferences.Get(PREFERENCE_CONSENT_FROM_BANNER, 0) == 0)
                            {
                                // show SolviTro's consent banner
                                MessagingCenter.Instance.Send(solviTroInfo, "OpenSolviTroConsent");
                            }
                            else
                            {
                                CheckAnalytics();
                                MessagingCenter.Instance.Send(solviTroInfo, "NoOpenSolviTroConsent");
                            }
                        }
                        else
                        {
                            CheckAnalytics();
                            MessagingCenter.Instance.Send(solviTroInfo, "NoOpenSolviTroConsent");
                        }
                    }
                });
            }
            catch (Exception)
            {
                MessagingCenter.Instance.Send(new SolviTroInfo(), "NoOpenSolviTroConsent");
            }
        }

        /// <summary>
        /// The finally block sets the preference even when the SDK call throws; the exception still
        /// propagates to the caller.
        /// </summary>
        public void AcceptAllCookiesBanner()
        {
            try
            {
                CMPSDK.sharedInstance.bannerAccept();
            }
            finally
            {
                Preferences.Set(PREFERENCE_CONSENT_FROM_BANNER, 1);
            }
        }

        public void AcceptAllCookiesPrefCenter()
        {
            try
            {
                CMPSDK.sharedInstance.preferenceCenterAcceptAll();
            }
            finally
            {
                Preferences.Set(PREFERENCE_CONSENT_FROM_BANNER, 1);
            }
        }

        public void CloseBanner()
        {
            try
            {
                CMPSDK.sharedInstance.bannerClose();
            }
            finally
            {
                Preferences.Set(PREFERENCE_CONSENT_FROM_BANNER, 1);
            }
        }

        public void RejectAllCookiesBanner()
        {
            try
            {
                CMPSDK.sharedInstance.bannerRejectAll();
            }
            finally
            {
                Preferences.Set(PREFERENCE_CONSENT_FROM_BANNER, 1);
            }
        }

        public void RejectAllCookiesPrefCenter()
        {
            try
            {
                CMPSDK.sharedInstance.preferenceCenterRejectAll();
            }
            finally
            {
                Preferences.Set(PREFERENCE_CONSENT_FROM_BANNER, 1);
            }
        }

        /// <summary>
        /// Each entry is sent as the consent value for its category id; a null dictionary sends
        /// nothing but still sets the preference.
        /// </summary>
        public void SaveChangesPrefCenter(Dictionary<string, bool> preferences)
        {
            try
            {
                if (preferences != null)
                {
                    foreach (var key in preferences.Keys)
                    {
                        CMPSDK.sharedInstance.updateConsentValueForCategory(key, preferences[key]);
                    }
                }
            }
            finally
            {
                Preferences.Set(PREFERENCE_CONSENT_FROM_BANNER, 1);
            }
        }

        /// <summary>
        /// Only PreferenceSavedValues events are acted on, and they re-run CheckAnalytics; all
        /// other events are ignored.
        /// </summary>
        private void SDK_Event_Handler(object sender, SolviTroEventArgs e)
        {
            switch (e.eventName)
            {
                case SolviTroEvent.EventNamesEnum.PreferenceSavedValues:
                    CheckAnalytics();
                    break;
            }
        }

        public bool IsAcceptCategory(string categoryId)
        {
            // Only an SDK status of 1 counts as accepted; any other value returns false.
            return CMPSDK.sharedInstance.getConsentStatusForCategory(categoryId) == 1;

        }

        private void CheckAnalytics()
        {
            // The analytics category id comes from the "analyticsCookiesCategoryId" entry of the
            // SolviTro configuration.
            string analitycId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.SolviTro)["analyticsCookiesCategoryId"].ToString();
            if (IsAcceptCategory(analitycId))
            {
                // On acceptance, the flag is stored before the tracker and analytics start and the
                // public home page is tracked; on refusal, only the flag is stored as false.
                PreferencesServiceFacade.SetKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.ACCEPT_COOKIES_CATEGORY_ANALYTICS, true);
                App.CurrentApp.InitializeTraker();
                App.CurrentApp.InitializeAnalytics(null);
                PageUtils.TrackGAPublicHomePage();
            }
            else
            {
                PreferencesServiceFacade.SetKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.ACCEPT_COOKIES_CATEGORY_ANALYTICS, false);
            }
        }

        /// <summary>
        /// Saved consents are read from the SDK as a JSON map keyed "SolviTro_" plus the group's
        /// CustomGroupId. 1 maps to "active", -1 to "inactive" and any other value to "always
        /// active". Example: a saved value of -1 for "SolviTro_C0002" marks group C0002 "inactive".
        /// Groups with no saved key keep their status, and any exception returns null rather than
        /// the partly updated object.
        /// </summary>
        private SolviTroPreferenceCenter UpdateSavedConsentValues(SolviTroPreferenceCenter solviTroPreferenceCenter)
        {
            try
            {
                if (solviTroPreferenceCenter == null) { return null; }

                Dictionary<string, int> savedConsents = JsonConvert.DeserializeObject<Dictionary<string, int>>(CMPSDK.sharedInstance.getAllSavedConsentValuesFromDisk().ToString());

                foreach (SolviTroPreferenceGroup solviTroPreferenceGroup in solviTroPreferenceCenter.Groups)
                {
                    if (savedConsents.ContainsKey("SolviTro_" + solviTroPreferenceGroup.CustomGroupId))
                    {
                        var savedConsent = savedConsents["SolviTro_" + solviTroPreferenceGroup.CustomGroupId];
                        solviTroPreferenceGroup.Status = savedConsent == 1 ? "active" : savedConsent == -1 ? "inactive" : "always active";
                    }
                }

                return solviTroPreferenceCenter;
            }
            catch { return null; }

        }
    }
}
