/*
 * Supplies basic-auth credentials by reading CredentialsService on every access, so any change
 * there shows up at once.
 */
using Brarovo.Solrivik.Comun.Controls;

namespace Brarovo.Solrivik.Comun.Services
{
    public class BasicAuthentication : IBasicAuthentication
    {
        public string User => CredentialsService.Username;

        public string Password => CredentialsService.Password;
    }
}
