using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class TaskExtension
    {
        /// <summary>
        /// await on a task with capacity of being cancelled
        /// </summary>
        /// <param name="task">the task to be awaited on</param>
        /// <param name="cancellationToken">the <see cref="CancellationToken"/> that can cancell the task</param>
        /// <typeparam name="T">the type of the return value</typeparam>
        /// <returns>the result of the completed task</returns>
        public static async Task<T> WithCancellation<T>(this Task<T> task, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<bool>();
            // Register runs the callback at once if the token is already cancelled. The using
            // block removes the registration when the wait ends.
            using (cancellationToken.Register(s => ((TaskCompletionSource<bool>)s).TrySetResult(true), tcs))
            {
                // Cancelling only stops waiting. The task keeps running, and its later result or
                // exception is not observed here.
                if (task != await Task.WhenAny(task, tcs.Task))
                    throw new System.OperationCanceledException(cancellationToken);
            }

            // WhenAny does not throw, so awaiting again yields the result or rethrows the task's
            // exception.
            return await task;
        }

        /// <summary>
        /// await on a task with capacity of being cancelled
        /// </summary>
        /// <param name="task">the task to be awaited on</param>
        /// <param name="cancellationToken">the <see cref="CancellationToken"/> that can cancell the task</param>
        /// <returns>Task que espera a quie se cancele</returns>
        public static async Task WithCancellation(this Task task, CancellationToken cancellationToken)
        {
            var tcs = new TaskCompletionSource<bool>();
            using (cancellationToken.Register(s => ((TaskCompletionSource<bool>)s).TrySetResult(true), tcs))
            {
                // Same waiting rules as the generic overload above.
                if (task != await Task.WhenAny(task, tcs.Task))
                    throw new System.OperationCanceledException(cancellationToken);
            }

            await task;
        }
    }
}
