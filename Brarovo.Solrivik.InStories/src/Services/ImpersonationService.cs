/*
 * Switches the identity that InStories requests run as, by setting or removing the impersonation
 * header in the shared header store. It then reloads the own user so that it matches the new
 * identity, and can optionally rebuild the pages around it. The header change comes before the
 * reload, so the reload runs under the new identity.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.InStories.Model;
using Brarovo.Solrivik.InStories.Pages;
using Brarovo.Solrivik.InStories.Service.Utils;

namespace Brarovo.Solrivik.InStories.Services
{
    public class ImpersonationService : IImpersonationService
    {
        public async Task ImpersonateIdentity(GecoUserItem impersonatedUser, bool refreshPages)
        {
            // A null channel leaves the current header and own user untouched.
            if (impersonatedUser == null)
                return;

            Facades.Get<IHeadersStore>().AddOrReplaceHeader(Comun.Utils.Constants.IMPERSONATION_HEADER_NAME, impersonatedUser.IdGecoUser);
            await Facades.Get<IInStoriesUserService>().ReloadGecoUserAsync();

            if (refreshPages)
            {
                await RefreshPagesAsync();
            }
        }

        public async Task RemoveIdentityImpersonation(bool refreshPages)
        {
            IHeadersStore headersStore = Facades.Get<IHeadersStore>();
            // With no header there is no impersonation to undo, so neither the user reload nor the
            // page refresh happens.
            if (!headersStore.HasHeader(Comun.Utils.Constants.IMPERSONATION_HEADER_NAME))
                return;

            headersStore.RemoveHeader(Comun.Utils.Constants.IMPERSONATION_HEADER_NAME);
            await Facades.Get<IInStoriesUserService>().ReloadGecoUserAsync();

            if (refreshPages)
            {
                await RefreshPagesAsync();
            }
        }

        /// <summary>
        /// The cached tab pages belong to the previous identity: they are dropped and the profile
        /// of the new own user is shown.
        /// </summary>
        private static Task RefreshPagesAsync()
        {
            ISRootPage.Reload();
            return ISRootPage.ResetCurrentNavigationStackAndNavigateToAsync(typeof(ISProfilePage), false);
        }
    }
}
