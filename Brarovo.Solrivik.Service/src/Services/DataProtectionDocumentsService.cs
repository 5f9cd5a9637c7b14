/*
 * Fetches the list of data protection documents from the Liferay articles-list endpoint using the
 * given filter, with caching on and the loading overlay off.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service.Services
{
    public class DataProtectionDocumentsService : BaseLiferayService, IDataProtectionDocumentsService
    {
        readonly string DATA_PROTECTION_DOCUMENTS = "/inet-apimobile-web-portlet.brarovojournalarticles/get-articles-list";

        public Task<IList<DataProtectionDocuments>> GetDocumentsAsync(DataProtectionDocumentsFilter documentsFilter, bool invalidateCache = false)
        {
            // Unlike the other journal-article services here, this call also sets
            // AvoidPopupException, AvoidBackendExceptionHandling and AvoidExceptionHandling to
            // true.
            return GetAsync<IList<DataProtectionDocuments>>(DATA_PROTECTION_DOCUMENTS, documentsFilter, new ServiceConfiguration() { InvalidateCache = invalidateCache, LoadingOverlay = false, UseCache = true, AvoidPopupException = true, AvoidBackendExceptionHandling = true, AvoidExceptionHandling = true });
        }
    }
}
