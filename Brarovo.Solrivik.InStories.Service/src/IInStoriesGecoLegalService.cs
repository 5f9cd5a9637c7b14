/*
 * Contract for legal advices: listing a user's advices and accepting a set of them by id.
 */
namespace Brarovo.Solrivik.InStories.Service
{
    using Brarovo.Solrivik.Service.Model;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    public interface IInStoriesGecoLegalService
    {
        /// <summary>
        /// When onlyNotAccepted is true, the request is narrowed to advices still awaiting
        /// acceptance.
        /// </summary>
        Task<IList<GecoUserLegalAdvice>> UserLegalAdvices(bool onlyNotAccepted);

        Task<bool> UserAcceptLegalAdvice(string[] acceptedLegalsIds);
    }
}
