using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Comun.Model
{
    public partial class Job
    {
        /// <summary>
        /// The work of the job, run by Execute. Jobs with work override it; the base has none, so
        /// a plain Job completes at once unless it was cancelled.
        /// </summary>
        protected virtual Task Execution(CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.CompletedTask;
        }
    }
}
