/*
 * Store of Job records: add, fetch one by id or all of them, update and remove.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface IJobsStorage
    {
        void Add(Job job);
        Job Get(string jobId);
        IList<Job> GetAll();
        void Remove(Job job);
        void Update(Job job);
    }
}
