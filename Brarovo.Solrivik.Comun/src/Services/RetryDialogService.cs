/*
 * Shows retry dialogs and waits until the user presses retry. Each pending ShowRetryAsync call
 * adds its own cancellation source to a shared list guarded by a lock. A retry click on any dialog
 * cancels every source in that list, so all waiting calls complete together.
 */
using Brarovo.Solrivik.Comun.ContentViews;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Comun.Services
{
    public class RetryDialogService : IRetryDialogService
    {
        public async Task<bool> ShowRetryAsync(RetryBase retryView, CancellationToken cancellationToken)
        {
            var cancellationTokenSource = new CancellationTokenSource();
            AddToCancellationTokens(cancellationTokenSource);

            var view = RetryBase.OpenRetryDialog(retryView, cancellationTokenSource.Token);

            if (view == null)
            {
                // If not retry view opened, return false
                return false;
            }

            view.OnRetryClicked += (sender, e) =>
            {
                CancelAllCancellationTokens();
            };

            // Task.Delay(-1) never finishes by itself, so this waits until either token is
            // cancelled; WhenAny does not throw for the cancelled delay.
            await Task.WhenAny(Task.Delay(-1, cancellationTokenSource.Token), Task.Delay(-1, cancellationToken));

            // True only after a retry click; if the caller's token was cancelled, even alongside a
            // click, the result is false.
            return cancellationTokenSource.Token.IsCancellationRequested && !cancellationToken.IsCancellationRequested;
        }

        public void CloseAllRetryViews()
        {
            RetryBase.CloseAllRetryDialogs();
        }

        readonly List<CancellationTokenSource> cancellationTokensSource = new List<CancellationTokenSource>();

        void AddToCancellationTokens(CancellationTokenSource cancellationTokenSource)
        {
            lock (lockObj)
            {
                cancellationTokensSource.Add(cancellationTokenSource);
            }
        }

        void CancelAllCancellationTokens()
        {
            lock (lockObj)
            {
                foreach (var cancellationSourceToken in cancellationTokensSource)
                {
                    cancellationSourceToken.Cancel();
                }
                // Every listed source was cancelled just above, so this removal leaves the list
                // empty.
                cancellationTokensSource.RemoveAll(c => c.IsCancellationRequested);
            }
        }

        object lockObj = new object();
    }
}
