/*
 * Async contract that posts a content id, entity and field paths and returns the translated
 * fields.
 */
using System.Threading.Tasks;

using Brarovo.Solrivik.BoostTheChange.Service.Model;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public interface IBCTranslateService
    {
        Task<BCTranslationResponse> PostTranslation(string contentId, string entity, string[] paths);
    }
}
