/*
 * Caches the own user fetched through IGecoUserService, both in memory and in secure storage.
 * InitializeAsync fetches only while no user is cached, while ReloadGecoUserAsync always fetches.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Service.Model;
using Brarovo.Solrivik.InStories.Service.Services;
using Brarovo.Solrivik.InStories.Service.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Services
{
    /// <summary>
    /// Keeps the own user in memory and in secure storage under "instories-user-data", the key
    /// GecoUserService falls back to.
    /// </summary>
    public class InStoriesUserService : IInStoriesUserService
    {
        private readonly IGecoUserService gecoUserService = DependencyService.Get<IGecoUserService>();

        public GecoUser OwnUser { get; private set; }

        public async Task<bool> InitializeAsync()
        {
            // Once a user is cached, later calls make no request.
            if (OwnUser != null)
            {
                return true;
            }

            await ReloadGecoUserAsync();

            return OwnUser != null;
        }

        public async Task<GecoUser> ReloadGecoUserAsync()
        {
            GecoUser gecoUser = await gecoUserService.GetOwnGecoUserAsync();

            // A null answer keeps the previous user and the stored data, so a failed reload
            // returns the last known user, or null if none was ever loaded.
            if (gecoUser != null)
            {
                await SecureStorageServiceUtil.SetGecoData(SecureStorageUtils.INSTORIES_USER_DATA, gecoUser);
                OwnUser = gecoUser;
            }

            return OwnUser;
        }
    }
}
