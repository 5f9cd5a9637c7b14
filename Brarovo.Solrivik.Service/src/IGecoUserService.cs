/*
 * Reads GecoUser data (the own user, the activated site ids, or a user by request) and sets the
 * app language.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    public interface IGecoUserService
    {
        Task<GecoUser> GetOwnGecoUserAsync();

        /// <summary>
        /// Returns a GecoUser, not a list of ids, so callers read the sites from that object.
        /// </summary>
        Task<GecoUser> GetActivatedSitesId();

        Task<GecoUser> GetGecoUserAsync(GecoUserRequest request, ServiceConfiguration serviceConfiguration = null);

        Task SetAppLanguage(string language);
    }
}
