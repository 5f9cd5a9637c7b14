/*
 * Declares asynchronous lookups that return GecoUser data for the current user, one requested
 * user, or a list, each awaited as a Task.
 */
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Request;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using System.Collections.Generic;

namespace Brarovo.Solrivik.InStories.Service.Services
{
	public interface IGecoUserService
	{
		Task<GecoUser> GetBasicDataOwnGecoUserAsync();
		Task<GecoUser> GetOwnGecoUserAsync();
		Task<GecoUser> GetGecoUserAsync(GecoUserRequest request, bool invalidateCache = false);
		/// <summary>
		/// Overload of the call above: it takes a ServiceConfiguration instead of the flag, which
		/// defaults to false when omitted.
		/// </summary>
		Task<GecoUser> GetGecoUserAsync(GecoUserRequest request, ServiceConfiguration serviceConfiguration);
		Task<IList<GecoUser>> GetGecoUsersAsync(GecoUsersRequest request, bool invalidateCache = false);
		Task<GecoUser> GetSupplantableChannelsOwnUserAsync();
	}
}
