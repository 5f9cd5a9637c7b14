/*
 * Shows a retry view asynchronously with a bool result, cancellable by token, and declares a call
 * to close retry views.
 */
using System.Threading;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.ContentViews;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface IRetryDialogService
    {
        Task<bool> ShowRetryAsync(RetryBase retryView, CancellationToken cancellationToken);

        void CloseAllRetryViews();
    }
}
