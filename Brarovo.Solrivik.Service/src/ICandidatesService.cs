/*
 * Asynchronous contract for candidate accounts and job offers. Login, registration and recovery
 * each yield a CandidateUser. Lookup lists cover prefixes, markets, regions, provinces and cities,
 * and each level below markets takes a string named after the level above. The Post* calls return
 * chains, franchises, jobs, cities and offer pages.
 */
using Brarovo.Solrivik.Service.Model;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    public interface ICandidatesService
    {
        Task<CandidateUser> LoginCandidate(string user, string password);
        Task<CandidateUser> RegisterCandidate(CandidateRegisterFilter filter);
        Task<CandidateUser> RecoverCandidate(string email);
        Task<CandidatesRegisterItem> GetPrefijosCandidate();
        Task<CandidatesRegisterItem> GetMarketsCandidate();
        Task<CandidatesRegisterItem> GetRegionsMarketCandidate(string market);
        Task<CandidatesRegisterItem> GetProvinciasCandidate(string region);
        Task<CandidatesRegisterItem> GetCitiesCandidate(string provincia);
        /// <summary>
        /// Every Post* method takes a version argument that defaults to 0 when omitted.
        /// </summary>
        Task<CandidateChains> PostCandidateChainsAsync(int version = 0);
        Task<CandidateCitiesMarketArea> PostCandidateCitiesByMarketAreaAsync(CandidateCriteriaFilter filter, int version = 0);
        Task<CandidateFranchises> PostCandidateFranchisesAsync(int version = 0);
        Task<CandidateJobs> PostCandidateJobsAsync(int version = 0);
        Task<CandidateOffersPage> PostCandidateOffersPageAsync(CandidateCriteriaOffersFilter filter, int version = 0);
    }
}
