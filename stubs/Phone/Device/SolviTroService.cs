// Stand-in for the Android head's Services/SolviTroService.cs over the consent platform's CMP SDK. The SDK's side is
// the server's consent area at solviTro.android's storageLocation (GET /consent/{domainIdentifier}/{language}: the
// banner and preference centre with this device's saved statuses, shouldShowBanner; POST .../receipts: the consents
// saved). As 011: the banner opens while the platform asks for it and nobody answered it on this phone (Preferences
// didCollectConsentFromBanner); any failure sends "NoOpenSolviTroConsent"; the analytics category decides the
// analytics preference. The consents saved are kept on the phone (Preferences) for IsAcceptCategory.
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

        public void InitOTSDKData()
        {
            _ = InitAsync();
        }

        async Task InitAsync()
        {
            try
            {
                var data = JObject.Parse(await Http.GetStringAsync(Address + "/" + LocalizeService.GetLanguage() + "?deviceId=" + Brarovo.Solrivik.Comun.Services.PlatformService.GetDeviceUid()));
                var info = new SolviTroInfo
                {
                    SolviTroBanner = data["banner"]?.ToObject<SolviTroBanner>(),
                    SolviTroPreferenceCenter = data["preferenceCenter"]?.ToObject<SolviTroPreferenceCenter>()
                };
                groups = info.SolviTroPreferenceCenter?.Groups?.Select(g => g.CustomGroupId).ToList() ?? new List<string>();
                if (data["shouldShowBanner"]?.Value<bool>() == true && Preferences.Get(PREFERENCE_CONSENT_FROM_BANNER, "0") == "0")
                {
                    MessagingCenter.Instance.Send(info, SolviTroConstants.EVENT_OPEN_SOLVITRO_CONSENT);
                }
                else
                {
                    CheckAnalytics();
                    MessagingCenter.Instance.Send(info, "NoOpenSolviTroConsent");
                }
            }
            catch (Exception)
            {
                MessagingCenter.Instance.Send(new SolviTroInfo(), "NoOpenSolviTroConsent");
            }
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

        void Save(Dictionary<string, bool> consents)
        {
            try
            {
                var receipt = new JObject { ["deviceId"] = Brarovo.Solrivik.Comun.Services.PlatformService.GetDeviceUid(), ["consents"] = JObject.FromObject(consents) };
                Http.PostAsync(Address + "/receipts", new StringContent(receipt.ToString(Formatting.None), Encoding.UTF8, "application/json")).Wait();
                Preferences.Set(PREFERENCE_SAVED_CONSENTS, JsonConvert.SerializeObject(consents));
                CheckAnalytics();
            }
            finally
            {
                Preferences.Set(PREFERENCE_CONSENT_FROM_BANNER, "1");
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
