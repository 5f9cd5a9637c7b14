/*
 * Shows the loading indicator and offers two separate ways to take it down.
 */
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface ILoadingPopupService
    {
        Task ShowIndicatorAsync();

        Task DismissIndicatorAsync();

        Task CloseIndicatorAsync();
    }

  
}
