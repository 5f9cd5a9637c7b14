/*
 * Queues a job by storing it first and then announcing it under ADD_JOB, so any subscriber that
 * reacts already finds the job in storage.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
    public class JobsService : IJobsService
    {
        public const string ADD_JOB = "AddJob";
        
        private readonly IJobsStorage jobsStorage = DependencyService.Get<IJobsStorage>();

        public void AddJob(Job job)
        {
            // The job must be stored before the message goes out, otherwise a subscriber that
            // reads storage might not see it.
            jobsStorage.Add(job);
            MessagingCenter.Instance.Send(job, ADD_JOB);
        }
    }
}
