/*
 * Declares one asynchronous query that returns a list of DataProtectionDocuments for a filter,
 * with an optional invalidateCache flag that defaults to false.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service.Services
{
    public interface IDataProtectionDocumentsService
    {
        Task<IList<DataProtectionDocuments>> GetDocumentsAsync(DataProtectionDocumentsFilter documentsFilter, bool invalidateCache = false);
    }
}
