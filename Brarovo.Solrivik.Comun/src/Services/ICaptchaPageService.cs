/*
 * Asks for a captcha solution, then attaches it to a request, either to a URL as a parameter or to
 * a payload object.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface ICaptchaPageService
    {
        Task<CaptchaSolution> RequestCaptchaSolution();

        string AppendCaptchaResponseParameter(string url, CaptchaSolution captchaSolution);

        object AppendCaptchaResponsePayload(object payload, CaptchaSolution captchaSolution);
    }
}
