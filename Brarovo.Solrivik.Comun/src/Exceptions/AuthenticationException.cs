/*
 * A backend error for rejected credentials. CloseSession asks the page service to end the session
 * and does not await the call.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Exceptions
{
    public class AuthenticationException : BackendException
    {
        public void CloseSession()
        {
            Facades.Get<IPageService>().CloseSessionInvalidCredentialsAsync();
        }
    }
}
