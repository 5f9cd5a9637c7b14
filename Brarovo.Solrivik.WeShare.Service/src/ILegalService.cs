using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.WeShare.Service.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.WeShare.Service
{
    /// <summary>
    /// Legal documents the user must accept.
    /// </summary>
    public interface ILegalService
    {
        /// <summary>
        /// onlyNotAccepted true gives only the pending documents, false all of them.
        /// </summary>
        Task<List<LegalDocument>> GetLegalDocuments(bool onlyNotAccepted);

        /// <summary>
        /// Ids are passed as a single string, not a list.
        /// </summary>
        Task<List<LegalDocument>> AcceptLegalDocuments(string idList);

        Task CreateOrUpdateToken(ServiceConfiguration servicerConfigurarion = null);
    }
}
