using System;
using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Comun.Utils
{
    /// <summary>
    /// Runs the queued asynchronous actions one after another: each starts when the previous one
    /// has finished, in the order they were enqueued.
    /// </summary>
    public class TaskQueue : IDisposable
    {
        private readonly SemaphoreSlim semaphore = new SemaphoreSlim(1, 1);

        public async Task Enqueue(Func<Task> taskGenerator)
        {
            await semaphore.WaitAsync();
            try
            {
                await taskGenerator();
            }
            finally
            {
                semaphore.Release();
            }
        }

        public async Task<T> Enqueue<T>(Func<Task<T>> taskGenerator)
        {
            await semaphore.WaitAsync();
            try
            {
                return await taskGenerator();
            }
            finally
            {
                semaphore.Release();
            }
        }

        public void Dispose()
        {
            semaphore.Dispose();
        }
    }
}
