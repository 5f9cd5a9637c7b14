/*
 * Asynchronous contract returning a page of cards and a page of menu items, each built from its
 * own request type together with a ServiceConfiguration that has no default and must be passed.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    public interface IArteixoLifeService
    {
        Task<ArteixoLifeCardsPage> GetArteixoLifeCardsAsync(ArteixoLifeCardsRequest request,ServiceConfiguration serviceConfiguration);
        Task<ArteixoLifeMenuPage> GetArteixoLifeMenuItemsAsync(ArteixoLifeMenuRequest request, ServiceConfiguration serviceConfiguration);
    }
}
