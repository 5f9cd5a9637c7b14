/*
 * Shows an error popup for a numeric code with optional response details, and closes it.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface IErrorPopupService
    {
        Task ShowErrorPopupAsync(int codeError,ResponseError responseError = null);
        Task CloseErrorPopupAsync();
    }
}
