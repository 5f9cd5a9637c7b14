using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace Solrivik.Tests.Account
{
    // The device side of ISolviTroService (011 SolviTroService over the native CMP SDK), for the cookie tests until the
    // phone has one: the consent data of solviTro.android (storageLocation, domainIdentifier) from the server, the
    // banner message as 011 sends it, the saved consents posted as a receipt. Answers only while Enabled (a test's
    // registration outlives it); otherwise it sends "NoOpenSolviTroConsent", as 011 does when the SDK fails.
    public sealed class ConsentPlatform : ISolviTroService
    {
        public static bool Enabled;
        static readonly HttpClient Http = new HttpClient();
        Dictionary<string, bool> saved = new Dictionary<string, bool>();
        List<string> groups = new List<string>();

        static string Setting(string key) => JObject.FromObject(ConfigurationFacade.Configuration.SolviTro["android"])[key].ToString();

        static string Address => "http://" + Setting("storageLocation") + "/consent/" + Setting("domainIdentifier");

        public void InitOTSDKData()
        {
            var data = Enabled ? JObject.Parse(Http.GetStringAsync(Address + "/" + LocalizeService.GetLanguage() + "?deviceId=" + PlatformService.GetDeviceUid()).Result) : null;
            var info = new SolviTroInfo
            {
                SolviTroBanner = data?["banner"]?.ToObject<SolviTroBanner>(),
                SolviTroPreferenceCenter = data?["preferenceCenter"]?.ToObject<SolviTroPreferenceCenter>()
            };
            groups = info.SolviTroPreferenceCenter?.Groups?.Select(g => g.CustomGroupId).ToList() ?? new List<string>();
            MessagingCenter.Instance.Send(info, data?["shouldShowBanner"]?.Value<bool>() == true ? SolviTroConstants.EVENT_OPEN_SOLVITRO_CONSENT : "NoOpenSolviTroConsent");
        }

        public void AcceptAllCookiesPrefCenter() => Save(groups.ToDictionary(g => g, g => true));

        public void RejectAllCookiesPrefCenter() => Save(groups.ToDictionary(g => g, g => false));

        public void SaveChangesPrefCenter(Dictionary<string, bool> preferences) => Save(preferences ?? new Dictionary<string, bool>());

        public void AcceptAllCookiesBanner() => AcceptAllCookiesPrefCenter();

        public void RejectAllCookiesBanner() => RejectAllCookiesPrefCenter();

        public void CloseBanner()
        {
        }

        public bool IsAcceptCategory(string categoryId) => saved.TryGetValue(categoryId, out var value) && value;

        void Save(Dictionary<string, bool> consents)
        {
            saved = consents;
            var receipt = new JObject { ["deviceId"] = PlatformService.GetDeviceUid(), ["consents"] = JObject.FromObject(consents) };
            Http.PostAsync(Address + "/receipts", new StringContent(receipt.ToString(Formatting.None), Encoding.UTF8, "application/json")).Wait();
        }
    }
}
