/*
 * Shows a captcha page on the UI thread and merges the solved captcha values into either a request
 * URL or a JSON payload.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Pages;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
    public class CaptchaPageService : ICaptchaPageService
    {
        public Task<CaptchaSolution> RequestCaptchaSolution()
        {
            var captchaSolutionCompletionSource = new TaskCompletionSource<CaptchaSolution>();

            // The page must run on the main thread, so the returned task completes only when that
            // page yields a solution.
            Device.BeginInvokeOnMainThread(async () => captchaSolutionCompletionSource.SetResult(await CaptchaPage.RequestCaptchaSolution()));

            return captchaSolutionCompletionSource.Task;
        }

        public string AppendCaptchaResponseParameter(string url, CaptchaSolution captchaSolution)
        {
            var appendedUrl = url;
            foreach (var solution in captchaSolution.GetSolutionValues())
            {
                // The separator depends on whether a "?" is already present; for example "p" with
                // k1=v1 and k2=v2 gives "p?k1=v1&k2=v2", with values added unescaped.
                appendedUrl += (appendedUrl.Contains("?") ? "&" : "?") + solution.Key + "=" + solution.Value;
            }
            return appendedUrl;
        }

        public object AppendCaptchaResponsePayload(object payload, CaptchaSolution captchaSolution)
        {
            // The payload is copied through a JSON round trip, and solution keys overwrite any
            // same-named properties in that copy.
            var appendedPayload = JsonConvert.DeserializeObject<JObject>(JsonConvert.SerializeObject(payload));
            foreach (var solution in captchaSolution.GetSolutionValues())
            {
                appendedPayload[solution.Key] = solution.Value;
            }
            return appendedPayload;
        }
    }
}
