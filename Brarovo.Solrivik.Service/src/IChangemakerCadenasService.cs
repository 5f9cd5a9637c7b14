/*
 * Declares asynchronous Changemaker calls: accepting terms, reading the first challenge as an
 * article, the landing and status content, and the status of the challenges. Its members have the
 * same signatures as IChangemakerService's.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    public interface IChangemakerCadenasService
    {
        Task<bool> AcceptTermsAndConditionsAsync(ChangemakerFormTermsRequest request);

        Task<ArticleContent> GetChallengeOneAsync(ChangemakerChallengeRequest request);

        Task<ChangemakerContent> GetChangemakerLandingAsync(ChangemakerLandingRequest request);

        Task<ChangemakerContent> GetChangemakerStatusAsync(ChangemakerStatusRequest request);

        Task<int> HasAcceptTermsChallengesAsync(ChangemakerFormTermsCountRequest request);

        Task<ChangemakerStatusContent> GetChangemakerChallengesStatusAsync(ChangemakerChallengesStatusRequest request);
    }
}
