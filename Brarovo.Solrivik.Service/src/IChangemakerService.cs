/*
 * Declares the same six asynchronous Changemaker calls as IChangemakerCadenasService, member for
 * member, so a single class can implement both interfaces with one set of methods.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;

namespace Brarovo.Solrivik.Service
{
    public interface IChangemakerService
    {
        Task<bool> AcceptTermsAndConditionsAsync(ChangemakerFormTermsRequest request);

        Task<ArticleContent> GetChallengeOneAsync(ChangemakerChallengeRequest request);

        Task<ChangemakerContent> GetChangemakerLandingAsync(ChangemakerLandingRequest request);

        Task<ChangemakerContent> GetChangemakerStatusAsync(ChangemakerStatusRequest request);

        /// <summary>
        /// Despite the Has prefix, the result is an int, not a bool, so callers must compare it
        /// rather than test it as a flag.
        /// </summary>
        Task<int> HasAcceptTermsChallengesAsync(ChangemakerFormTermsCountRequest request);

        Task<ChangemakerStatusContent> GetChangemakerChallengesStatusAsync(ChangemakerChallengesStatusRequest request);
    }
}
