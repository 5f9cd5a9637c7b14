/*
 * Exposes a read-only user name and password for basic authentication.
 */
namespace Brarovo.Solrivik.Comun.Controls
{
    public interface IBasicAuthentication
    {
        string User { get; }
        string Password { get; }
    }
}
