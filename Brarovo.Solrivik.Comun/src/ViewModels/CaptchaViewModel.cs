/*
 * Drives two captcha flows, and GetCaptchaType picks JCaptcha when LocalizeService.IsBaiduApp() is
 * true and ReCaptcha otherwise. For JCaptcha, ShowJCaptchaAsync fetches a challenge and decodes
 * its base64 image, and GetJCaptchaSolution packs the stored Uid, the typed answer and
 * CountryCode. For ReCaptcha, the iframe address comes from configuration, and a pool thread polls
 * the page through EvaluateJavascript every 100 ms until a token longer than 50 characters
 * appears, then hands it to the callback. CountryCode is filled without waiting during
 * construction, so a solution built before that lookup finishes carries null.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun.Enums;
using System.IO;
using FFImageLoading.Forms;
using Brarovo.Solrivik.Comun.Utils.Globals;

namespace Brarovo.Solrivik.Comun.ViewModels
{
    public class CaptchaViewModel : BaseViewModel
    {
        readonly ICaptchaService captchaService = DependencyService.Get<ICaptchaService>();
        readonly ILocationService locationService = DependencyService.Get<ILocationService>();

        public string CountryCode { get; set; }

        #region Properties

        private bool jCaptchaVisible;

        public bool JCaptchaVisible
        {
            get => jCaptchaVisible;
            set => SetProperty(ref jCaptchaVisible, value);
        }

        public string JCatpchaUid { get; set; }

        private ImageSource jCaptchaImageSource;

        public ImageSource JCaptchaImageSource
        {
            get => jCaptchaImageSource;
            set => SetProperty(ref jCaptchaImageSource, value);
        }

        private string jCaptchaResponse;

        public string JCaptchaResponse
        {
            get => jCaptchaResponse;
            set => SetProperty(ref jCaptchaResponse, value);
        }


        private bool reCaptchaVisible;

        public bool ReCaptchaVisible
        {
            get => reCaptchaVisible;
            set => SetProperty(ref reCaptchaVisible, value);
        }

        private string reCaptchaIFrameSource;

        public string ReCaptchaIFrameSource
        {
            get => reCaptchaIFrameSource;
            set => SetProperty(ref reCaptchaIFrameSource, value);
        }
        #endregion
        Func<string, Task<string>> _evaluateJavascript;

        public Func<string, Task<string>> EvaluateJavascript
        {
            get { return _evaluateJavascript; }
            set { _evaluateJavascript = value; }
        }

        public CaptchaViewModel() : base()
        {
            // Every construction sets the shared Globals.IsAuthOk flag to true.
            Globals.IsAuthOk = true;
            // The lookup is started but not awaited, so the constructor returns at once and never
            // sees a failure from it.
            GetCountryCodeLocationAsync().ConfigureAwait(false);
        }


        public async Task<bool> UserExceedsAttempts()
        {
            return await captchaService.ExceedsAttempts();
        }

        public CaptchaType GetCaptchaType()
        {
            if (LocalizeService.IsBaiduApp())
            {
                return CaptchaType.JCaptcha;
            }
            return CaptchaType.ReCaptcha;
        }

        public async Task GetCountryCodeLocationAsync()
        {
            // Because of ConfigureAwait(false), CountryCode is assigned on a pool thread, and it
            // is a plain property without change notification.
            var response = await locationService.GetCountryCode(null).ConfigureAwait(false);
            CountryCode = response;
            // A null, empty or whitespace-only answer from the location service falls back to the
            // device's country.
            if (string.IsNullOrWhiteSpace(CountryCode))
            {
                CountryCode = LocalizeService.GetCountryDevice();
            }
        }

        public void ShowJCaptcha()
        {
            // Wrapper for synchronous callers that starts the async version without waiting for
            // it.
            ShowJCaptchaAsync().ConfigureAwait(false);
        }


        public async Task ShowJCaptchaAsync()
        {
            JCaptchaVisible = true;
            // The old answer is cleared before the fetch, so text typed for an earlier image isn't
            // sent with the new Uid.
            JCaptchaResponse = string.Empty;
            JCaptchaChallenge challenge = await captchaService.GetJCaptchaChallenge();
            // A failed call gives null (the service has handled the error): the old challenge's
            // Uid and image are cleared, not kept for the new answer.
            JCatpchaUid = challenge?.Uid;
            // The stream factory decodes the base64 text each time the image source opens the
            // stream.
            JCaptchaImageSource = challenge == null ? null : ImageSource.FromStream(() => new MemoryStream(Convert.FromBase64String(challenge.Image)));
        }

        public JCaptchaSolution GetJCaptchaSolution()
        {
            // The Uid is null if the last fetch failed, and CountryCode may still be null if the
            // lookup hasn't finished.
            return new JCaptchaSolution(JCatpchaUid, JCaptchaResponse,CountryCode);
        }

        public void ShowRecaptcha(Action<CaptchaSolution> onReCaptchaResult)
        {
            ShowRecaptchaAsync(onReCaptchaResult).ConfigureAwait(false);
        }

        public async Task ShowRecaptchaAsync(Action<CaptchaSolution> onReCaptchaResult)
        {
            ReCaptchaVisible = true;
            ReCaptchaIFrameSource = (String)ConfigurationFacade.Configuration.Captcha["urlIframeCaptcha"];

            // StartNew runs the blocking poll loop off the calling thread, so the await below
            // doesn't block the UI thread.
            Task<CaptchaSolution> captchaTask = Task<CaptchaSolution>.Factory.StartNew(WaitForReCaptchaResponse);

            await captchaTask;

            // After the await the task has finished, so Result returns the solution without
            // blocking.
            onReCaptchaResult.Invoke(captchaTask.Result);
        }

        CaptchaSolution WaitForReCaptchaResponse()
        {
            // The only exit is a found token, so polling goes on for as long as the page gives
            // none.
            while (true)
            {
                // The script returns the token only when grecaptcha exists and its response is
                // longer than 50 characters, and an empty string otherwise. While
                // EvaluateJavascript is unset the result is null and polling continues, and
                // .Result blocks this pool thread until the script finishes.
                string response = EvaluateJavascript?.Invoke("window.grecaptcha && grecaptcha.getResponse() && grecaptcha.getResponse().length > 50 ? grecaptcha.getResponse() : ''")?.Result;

                if (!string.IsNullOrEmpty(response) && response.Length > 50)
                {
                    return new ReCaptchaSolution(response,CountryCode);
                }

                // With a 100 ms pause, the page is checked about ten times a second, plus the time
                // the script takes.
                Task.Delay(100).Wait();
            }
        }
    }
}
