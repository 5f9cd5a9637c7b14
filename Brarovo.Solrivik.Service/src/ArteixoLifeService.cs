/*
 * Fetches the Arteixo Life cards and menu pages by posting each request to the shared contents
 * node through the inherited PostAsync, typed to the page model the caller expects. Each call also
 * carries headers built here: the site header with the Arteixo Life value, plus an admin-scope
 * flag when the user service reports an enabled admin profile.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    /// <inheritdoc />
    public class ArteixoLifeService : BaseQLService, IArteixoLifeService
    {
        private readonly string CONTENTS_NODE = "contents";

        /// <inheritdoc />
        public Task<ArteixoLifeCardsPage> GetArteixoLifeCardsAsync(ArteixoLifeCardsRequest request, Comun.Services.ServiceConfiguration serviceConfiguration)
        {
            return PostAsync<ArteixoLifeCardsPage>(request, CONTENTS_NODE, serviceConfiguration);
        }

        /// <inheritdoc />
        public Task<ArteixoLifeMenuPage> GetArteixoLifeMenuItemsAsync(ArteixoLifeMenuRequest request, Comun.Services.ServiceConfiguration serviceConfiguration)
        {
            return PostAsync<ArteixoLifeMenuPage>(request, CONTENTS_NODE, serviceConfiguration);
        }

        protected override System.Collections.Generic.IDictionary<string, string> GetServiceHeaders()
        {
            System.Collections.Generic.Dictionary<string, string> result = new System.Collections.Generic.Dictionary<string, string>()
            {
                { SiteHeadersGlobals.Name, SiteHeadersGlobals.ArteixoLifeValue }
            };

            // AdminProfile stays null until the user service has loaded or reloaded the user, so
            // before that no admin-scope header is sent.
            Brarovo.Solrivik.Services.AdminProfile profile = Comun.Utils.Facades.Get<Brarovo.Solrivik.Services.IInetGecoUserService>().AdminProfile;
            if (profile != null && profile.IsEnabled)
            {
                result.Add(SiteHeadersGlobals.AdminScope, "true");
            }

            return result;
        }
    }
}
