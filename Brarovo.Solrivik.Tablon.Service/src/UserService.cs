using Brarovo.Solrivik.Comun.Services;
using System.Threading.Tasks;
using Brarovo.Solrivik.Tablon.Service.Model;
using Brarovo.Solrivik.Comun.Utils;
using System.Net.Http;

namespace Brarovo.Solrivik.Tablon.Service
{
	/// <summary>
	/// User service.
	/// </summary>
	public class UserService : TablonBaseService, IUserService
	{
		private readonly string USER = "/api/users";
		private readonly string UPDATE_SUBSCRIPTION = "/api/users/{userID}";

		/// <summary>
		/// Gets the user data.
		/// </summary>
		/// <returns>The user data.</returns>
		/// <param name="invalidatingCache">If set to <c>true</c> invalidating cache.</param>
		public Task<User> GetUserDataAsync(bool invalidatingCache, bool loadingOverlay = true)
		{
			// Always cached; invalidatingCache forces a fresh read before it is cached again.
			return GetAsync<User>(USER, null, new ServiceConfiguration { InvalidateCache = invalidatingCache, UseCache = true, LoadingOverlay = loadingOverlay });
		}

		/// <summary>
		/// Updates the subscription.
		/// </summary>
		/// <returns>The subscription.</returns>
		/// <param name="user">User.</param>
		public Task<User> UpdateSubscription(User user)
		{
			// The lambda parameter name userID must match the {userID} placeholder.
			var url = UPDATE_SUBSCRIPTION.FormatWith(userID => user.Id);
			return PutJsonAsync<User>(url, user);
		}
	}
}
