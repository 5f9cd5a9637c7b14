using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service.Services
{
    /// <summary>
    /// Public API to access the service which manage FormIn module.
    /// </summary>
    public interface IFormsService
    {

        #region Methods

        /// <summary>
        /// Gets the FormContent.
        /// </summary>
        /// <param name="request">FormContentRequest.</param>
        /// <param name="siteId">SiteId</param>
        /// <returns>Task<FormContent></returns>
        Task<FormContent> GetFormContentAsync(FormContentRequest request, string siteId);

        /// <summary>
        /// Gets the form.
        /// </summary>
        /// <param name="request">FormRequest</param>
        /// <param name="siteId">SiteId</param>
        /// <returns>Task<Form></returns>
        Task<Form> GetFormAsync(FormRequest request, string siteId);

        /// <summary>
        /// Sends the response to form.
        /// </summary>
        /// <param name="request">AddResponseToFormRequest</param>
        /// <param name="siteId">SiteId</param>
        /// <returns>Task<bool></returns>
        Task<bool> SendFormResponseAsync(AddResponseToFormRequest request, string siteId);

        /// <summary>
        /// Gets the form user response.
        /// </summary>
        /// <param name="request">GetFormIdUserResponseRequest</param>
        /// <param name="siteId">SiteId</param>
        /// <returns>Task<UserFormResponse></returns>
        Task<UserFormResponse> GetFormUserResponseAsync(GetFormIdUserResponseRequest request, string siteId);
        #endregion
    }
}
