/*
 * Authenticates the stored user against the OIM endpoint, posting the password as a JSON value
 * body with every error-handling and retry feature turned off and captcha handling left to the
 * caller.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    public class LoginOimService : BaseOimService, ILoginOimService
    {
        readonly string AUTHENTICATE = "/api/user/{userName}/authenticate";
        public Task<ResponseOim> Authenticate(bool avoidCaptchaExceptionHandling = false)
        {
            // The {userName} placeholder is filled from the lambda, e.g. username u123 gives
            // /api/user/u123/authenticate.
            var newUrl = AUTHENTICATE.FormatWith(userName => CredentialsService.Username);
            return PostJsonAsync<ResponseOim>(newUrl, new ValueBody<string>(CredentialsService.Password),
                null, new ServiceConfigurationOim
                {
                    AvoidCaptchaExceptionHandling = avoidCaptchaExceptionHandling,
                    AvoidAuthenticationHandling = true,
                    AvoidExceptionHandling = true,
                    AvoidPopupException = true,
                    AvoidBackendExceptionHandling = true,
                    RetryModal = false,
                    RetryToast = false,
                    OAuthInet = false
                });
        }
    }
}
