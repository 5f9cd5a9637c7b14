using System.Threading.Tasks;
using Brarovo.Solrivik.InStories.Service.Model;

namespace Brarovo.Solrivik.InStories.Services
{
    /// <summary>
    /// Holds the signed-in user as InStories sees it (or the channel being impersonated).
    /// </summary>
    public interface IInStoriesUserService
    {
        GecoUser OwnUser { get; }

        /// <summary>
        /// Loads the own user once; true when a user is available.
        /// </summary>
        Task<bool> InitializeAsync();

        /// <summary>
        /// Loads the own user again from the server.
        /// </summary>
        Task<GecoUser> ReloadGecoUserAsync();
    }
}
