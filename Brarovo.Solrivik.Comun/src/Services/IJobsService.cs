/*
 * Service contract that takes a Job through AddJob.
 */
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface IJobsService
    {
        void AddJob(Job job);
    }
}
