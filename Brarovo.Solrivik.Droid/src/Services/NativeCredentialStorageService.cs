/*
 * Credential service whose Change and Set are empty, so nothing passed to them is kept.
 */
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Droid.Services
{
    public class NativeCredentialStorageService : INativeCredentialService
    {
        public void Change(string user, string password)
        {
        }

        public void Set(string user, string password)
        {
        }
    }
}
