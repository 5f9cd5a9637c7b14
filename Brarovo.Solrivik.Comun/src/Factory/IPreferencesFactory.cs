/*
 * Returns an IPreferencesService for the given username.
 */
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Comun.Factory
{
    public interface IPreferencesFactory
    {
        IPreferencesService GetForUser(string username);
    }
}
