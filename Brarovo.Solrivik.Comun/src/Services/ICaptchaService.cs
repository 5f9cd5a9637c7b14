using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Servicio para el control de captchas
    /// </summary>
    public interface ICaptchaService
    {
        /// <summary>
        /// Para medir si se ha excedido de intentos de login
        /// </summary>
        /// <returns></returns>
        Task<bool> ExceedsAttempts();

        /// <summary>
        /// Obtener el objeto con el captcha
        /// </summary>
        /// <returns></returns>
        Task<JCaptchaChallenge> GetJCaptchaChallenge();
    }
}
