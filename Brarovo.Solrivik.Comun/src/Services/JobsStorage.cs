/*
 * Stores jobs in the Akavache LocalMachine cache under the key KEY_PREFIX plus the job id, for
 * example "JOBDATA-KEY42" for id "42". Each call blocks until the cache operation completes. Reads
 * take two steps: the entry is first read as a base Job to learn its JobType, then read again
 * through reflection as that concrete type, and a Data value left as a JObject is turned into the
 * type named by DataType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reflection;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Akavache;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
    public class JobsStorage : IJobsStorage
    {
        public const string KEY_PREFIX = "JOBDATA-KEY";

        public void Add(Job job)
        {
            var key = GetJobKey(job);
            // Each write expires after seven days, and because Update rewrites the entry, each
            // update starts the seven days again.
            BlobCache.LocalMachine.InsertObject(key, job, TimeSpan.FromDays(7)).GetAwaiter().GetResult();
        }

        public Job Get(string jobId)
        {
            var key = GetJobKey(jobId);
            var jobData = BlobCache.LocalMachine.GetObject<Job>(key)
                .Catch(Observable.Return<Job>(null)).GetAwaiter().GetResult();

            if (jobData == null)
            {
                return null;
            }

            // Calls the generic GetObject<T> with T set to the type named in JobType, so the job
            // is rebuilt as its concrete subtype.
            var job = ((IObservable<Job>)BlobCache.LocalMachine.GetType()
                .GetRuntimeMethod("GetObject", new System.Type[] { typeof(string) })
                .MakeGenericMethod(System.Type.GetType(jobData.JobType))
                .Invoke(BlobCache.LocalMachine, new object[] { key })).GetAwaiter().GetResult();

            if (job?.Data?.GetType() == typeof(JObject))
            {
                job.Data = ((JObject)job.Data).ToObject(System.Type.GetType(job.DataType));
            }

            return job;
        }

        public IList<Job> GetAll()
        {
            // Only keys with the job prefix count; the prefix is stripped back off to get the id
            // passed to Get, and entries that read as null are dropped.
            var jobsKeys = BlobCache.LocalMachine.GetAllKeys().GetAwaiter().GetResult().Where(k => k.StartsWith(KEY_PREFIX, StringComparison.Ordinal));
            return jobsKeys.Select(jk => Get(jk.Remove(0, KEY_PREFIX.Length))).Where(j => j != null).ToList();
        }

        public void Remove(Job job)
        {
            var key = GetJobKey(job);
            BlobCache.LocalMachine.Invalidate(key).GetAwaiter().GetResult();
        }

        public void Update(Job job)
        {
            Remove(job);
            Add(job);
        }

        private string GetJobKey(string jobId)
        {
            return KEY_PREFIX + jobId;
        }
        
        private string GetJobKey(Job job)
        {
            return GetJobKey(job.Id);
        }
    }
}
