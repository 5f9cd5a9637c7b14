using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.BoostTheChange.Utils
{
    public static class LoginManager
    {
        /// <summary>
        /// A page opened from outside (a link, a notification) may find the session gone; the
        /// app then closes it as with any invalid credentials.
        /// </summary>
        public static async Task CheckUserCredentials()
        {
            if (!CredentialsService.IsAuthenticated())
            {
                await Facades.Get<IPageService>().CloseSessionInvalidCredentialsAsync();
            }
        }
    }
}
