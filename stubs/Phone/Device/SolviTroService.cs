// Stand-in for the Android head's Services/SolviTroService.cs over the consent platform's CMP SDK. The SDK's side is
// the server's consent area at solviTro.android's storageLocation (GET /consent/{domainIdentifier}/{language}: the
// banner and preference centre with this device's saved statuses, shouldShowBanner; POST .../receipts: the consents
// saved); it hands its answers to the app's side in 003's types, as the SDK does to 011: initOTSDKData's callback an
// initOTSDKDataCallbackPayload, a receipt's upload an UploadToCMPCallbackPayload, and SolviTroEventArgs events
// (consentProfile_newValuesAvailable once consents are saved, cmp_uploadReceiptAvail or cmp_unrecoverableError after
// the upload). As 011: the banner opens while the platform asks for it and nobody answered it on this phone
// (Preferences didCollectConsentFromBanner); a failure sends "NoOpenSolviTroConsent"; the analytics category decides
// the analytics preference when the saved values change. The consents saved are kept on the phone (Preferences) for
// IsAcceptCategory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SolviTro;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Solrivik.Phone.Droid
{
    public class SolviTroService : ISolviTroService
    {
        public const string PREFERENCE_CONSENT_FROM_BANNER = "didCollectConsentFromBanner";
        const string PREFERENCE_SAVED_CONSENTS = "solviTroSavedConsents";

        static readonly HttpClient Http = new HttpClient();
        List<string> groups = new List<string>();

        static string Setting(string key) => JObject.FromObject(ConfigurationFacade.Configuration.SolviTro["android"])[key].ToString();

        static string Address => "http://" + Setting("storageLocation") + "/consent/" + Setting("domainIdentifier");

        // The SDK's events (SolviTroEventsSubscription).
        event EventHandler<SolviTroEventArgs> SolviTroEventsSubscription;

        public void InitOTSDKData()
        {
            SolviTroEventsSubscription -= SDK_Event_Handler;
            SolviTroEventsSubscription += SDK_Event_Handler;
            _ = InitAsync(callbackPayload =>
            {
                if (callbackPayload.hasException)
                {
                    MessagingCenter.Instance.Send(new SolviTroInfo(), "NoOpenSolviTroConsent");
                    return;
                }
                var info = new SolviTroInfo
                {
                    SolviTroBanner = callbackPayload.serverData["banner"]?.ToObject<SolviTroBanner>(),
                    SolviTroPreferenceCenter = callbackPayload.serverData["preferenceCenter"]?.ToObject<SolviTroPreferenceCenter>()
                };
                if (callbackPayload.shouldShowBanner && Preferences.Get(PREFERENCE_CONSENT_FROM_BANNER, "0") == "0")
                {
                    MessagingCenter.Instance.Send(info, SolviTroConstants.EVENT_OPEN_SOLVITRO_CONSENT);
                }
                else
                {
                    CheckAnalytics();
                    MessagingCenter.Instance.Send(info, "NoOpenSolviTroConsent");
                }
            });
        }

        // The SDK's initOTSDKData: loads the domain's data and hands it to the callback.
        async Task InitAsync(Action<initOTSDKDataCallbackPayload> callback)
        {
            var payload = new initOTSDKDataCallbackPayload();
            try
            {
                payload.serverData = JObject.Parse(await Http.GetStringAsync(Address + "/" + LocalizeService.GetLanguage() + "?deviceId=" + Brarovo.Solrivik.Comun.Services.PlatformService.GetDeviceUid()));
                payload.groupsDataForUIBinding = payload.serverData["preferenceCenter"]?["groups"] as JArray ?? new JArray();
                payload.shouldShowBanner = payload.serverData["shouldShowBanner"]?.Value<bool>() == true;
                groups = payload.groupsDataForUIBinding.Select(g => (string)g["CustomGroupId"]).ToList();
            }
            catch (Exception e)
            {
                payload.hasException = true;
                payload.exception = e;
            }
            callback(payload);
        }

        public void AcceptAllCookiesBanner() => AcceptAllCookiesPrefCenter();

        public void AcceptAllCookiesPrefCenter() => Save(groups.ToDictionary(g => g, g => true));

        public void CloseBanner() => Preferences.Set(PREFERENCE_CONSENT_FROM_BANNER, "1");

        public void RejectAllCookiesBanner() => RejectAllCookiesPrefCenter();

        public void RejectAllCookiesPrefCenter() => Save(groups.ToDictionary(g => g, g => false));

        public void SaveChangesPrefCenter(Dictionary<string, bool> preferences) => Save(preferences ?? new Dictionary<string, bool>());

        public bool IsAcceptCategory(string categoryId)
        {
            var saved = JsonConvert.DeserializeObject<Dictionary<string, bool>>(Preferences.Get(PREFERENCE_SAVED_CONSENTS, "{}"));
            return saved.TryGetValue(categoryId, out var value) && value;
        }

        // The SDK saves the consents, tells their new values, and uploads their receipt.
        void Save(Dictionary<string, bool> consents)
        {
            try
            {
                Preferences.Set(PREFERENCE_SAVED_CONSENTS, JsonConvert.SerializeObject(consents));
                SolviTroEventsSubscription?.Invoke(this, new SolviTroEventArgs { eventName = SolviTroEvent.EventNamesEnum.consentProfile_newValuesAvailable, eventPropertybag = JObject.FromObject(consents) });
                var upload = Upload(consents);
                SolviTroEventsSubscription?.Invoke(this, new SolviTroEventArgs
                {
                    eventName = upload.hasException ? SolviTroEvent.EventNamesEnum.cmp_unrecoverableError : SolviTroEvent.EventNamesEnum.cmp_uploadReceiptAvail,
                    eventPropertybag = upload.serverResponse,
                    hasException = upload.hasException,
                    exception = upload.exception
                });
            }
            finally
            {
                Preferences.Set(PREFERENCE_CONSENT_FROM_BANNER, "1");
            }
        }

        UploadToCMPCallbackPayload Upload(Dictionary<string, bool> consents)
        {
            var payload = new UploadToCMPCallbackPayload();
            try
            {
                var receipt = new JObject { ["deviceId"] = Brarovo.Solrivik.Comun.Services.PlatformService.GetDeviceUid(), ["consents"] = JObject.FromObject(consents) };
                var response = Http.PostAsync(Address + "/receipts", new StringContent(receipt.ToString(Formatting.None), Encoding.UTF8, "application/json")).Result;
                payload.serverResponse = JObject.Parse(response.Content.ReadAsStringAsync().Result);
                response.EnsureSuccessStatusCode();
            }
            catch (Exception e)
            {
                payload.hasException = true;
                payload.exception = e;
            }
            return payload;
        }

        void SDK_Event_Handler(object sender, SolviTroEventArgs e)
        {
            switch (e.eventName)
            {
                case SolviTroEvent.EventNamesEnum.consentProfile_newValuesAvailable:
                    CheckAnalytics();
                    break;
            }
        }

        void CheckAnalytics()
        {
            var accepted = IsAcceptCategory(ConfigurationFacade.Configuration.SolviTro[ConfigurationKeys.SOLVITRO_ANALYTICS_CATEGORYID].ToString());
            PreferencesServiceFacade.SetKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.ACCEPT_COOKIES_CATEGORY_ANALYTICS, accepted);
            if (accepted)
            {
                Brarovo.Solrivik.App.CurrentApp.InitializeTraker();
                Brarovo.Solrivik.App.CurrentApp.InitializeAnalytics(null);
            }
        }
    }
}
