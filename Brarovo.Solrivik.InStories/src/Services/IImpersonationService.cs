using System.Threading.Tasks;
using Brarovo.Solrivik.InStories.Model;

namespace Brarovo.Solrivik.InStories.Services
{
    /// <summary>
    /// Lets the own user act as one of their channels: every InStories request then carries the
    /// channel in the impersonation header.
    /// </summary>
    public interface IImpersonationService
    {
        /// <summary>
        /// refreshPages reloads the InStories pages with the channel as own user.
        /// </summary>
        Task ImpersonateIdentity(GecoUserItem impersonatedUser, bool refreshPages);

        Task RemoveIdentityImpersonation(bool refreshPages);
    }
}
