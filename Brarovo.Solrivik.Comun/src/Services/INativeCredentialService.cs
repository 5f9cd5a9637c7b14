/*
 * Platform hook that sets or changes credentials given a user and password.
 */
namespace Brarovo.Solrivik.Comun.Services
{
    public interface INativeCredentialService
    {
        void Set(string user, string password);

        void Change(string user, string password);
    }
}
