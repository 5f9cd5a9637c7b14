/*
 * Declares user data fetching, with cache-invalidation and overlay flags, and subscription
 * updating.
 */
using Brarovo.Solrivik.Tablon.Service.Model;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Tablon.Service
{
	public interface IUserService
	{
		Task<User> GetUserDataAsync(bool invalidatingCache, bool loadingOverlay = true);
		Task<User> UpdateSubscription(User user);
	}
}
