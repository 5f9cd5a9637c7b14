/*
 * Async contract for participations and their evidence: reading one participation or a page of
 * them, reading evidence with or without paging, and posting, editing and removing evidence.
 */
using System.Threading.Tasks;

using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public interface IBCParticipationService
    {
        Task<BCParticipation> GetParticipation(string participationId);

        Task<BCParticipationPage> GetParticipations(string projectId, string projectStatusId, int count, int offset);

        Task<BCEvidencePage> GetMyEvidences(string participationId);

        Task<BCEvidencePage> GetEvidences(string participationId, int count, int offset);

        Task<BCEvidenceResponse> PostEvidence(BCEvidence evidence);

        Task<BCEvidenceResponse> EditEvidence(string evidenceId, BCEvidence evidence);

        /// <summary>
        /// Removal returns an untyped object, so callers get no typed result.
        /// </summary>
        Task<object> RemoveEvidence(string evidenceId);
    }
}
