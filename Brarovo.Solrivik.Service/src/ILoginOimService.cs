using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Authenticates against the OIM service.
    /// </summary>
    public interface ILoginOimService
    {
        /// <param name="avoidCaptchaExceptionHandling">If true, any captcha requirement error won't be handled.</param>
        /// <returns>The response from OIM service.</returns>
        Task<ResponseOim> Authenticate(bool avoidCaptchaExceptionHandling = false);
    }
}
