/*
 * Serializes async work so that, of callers waiting behind a running task, only the most recent
 * one runs. Earlier callers return false without running their delegate, and the winner returns
 * true once its task completes.
 */
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Comun.Utils
{
    public class LastTaskWins
    {
        public async Task<bool> TryRunAsync(System.Func<Task> taskFunc)
        {
            Task awaitedInner;
            lock(pendingToken)
                nextTaskFunc = taskFunc;
            try
            {
                await m_currentTask;
            }
            catch
            {
                // The caller that started the earlier task observes its failure.
            }
            if (nextTaskFunc != taskFunc)
                return false;

            // Rechecked under the lock, so a request recorded between the first check and here
            // still wins.
            lock(pendingToken)
            {
                if (nextTaskFunc != taskFunc)
                    return false;

                awaitedInner = m_currentTask = taskFunc();
                nextTaskFunc = null;
            }

            await awaitedInner;
            return true;
        }

        private readonly object pendingToken = new object();
        private System.Func<Task> nextTaskFunc;
        private Task m_currentTask = Task.FromResult(true);
    }
}
