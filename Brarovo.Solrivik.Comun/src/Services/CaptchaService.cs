/*
 * Calls two configured captcha endpoints through the decorated GET methods, so loading, error
 * popups and token refresh follow the shared handling. Both requests turn off BasicAuthInet.
 */
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Model;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Captcha service.
    /// </summary>
    public class CaptchaService : BaseServiceDecorator, ICaptchaService
    {
        /// <summary>
        /// Exceeds the attempts.
        /// </summary>
        public async Task<bool> ExceedsAttempts()
        {
            string urlExceedsAttempts = (string)ConfigurationFacade.Configuration.Captcha["urlExceedsAttempts"];
            string url = urlExceedsAttempts;
            var response = await GetAsync<JObject>(url, new ServiceConfiguration { BasicAuthInet = false });
            // A null response, such as the default one returned after a handled error, makes the
            // whole expression null, and Convert.ToBoolean then gives false.
            return Convert.ToBoolean(response?.GetValue("exceeds").ToString());
        }

        /// <summary>
        /// Gets the captcha challenge.
        /// </summary>
        public Task<JCaptchaChallenge> GetJCaptchaChallenge()
        {
            string urlJCaptchaImage = (string)ConfigurationFacade.Configuration.Captcha["urlJCaptchaImage"];
            // The challenge is read from a full configured URL rather than a URL pattern.
            return GetUrlAsync<JCaptchaChallenge>(urlJCaptchaImage, new ServiceConfiguration { BasicAuthInet = false });
        }
    }
}
