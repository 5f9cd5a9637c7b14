/*
 * Queries the Pass table to list passes, with searches by status, serial numbers, title and type.
 * Several methods block on the async Select through Result. When a query fails because the table
 * does not exist yet, the table is created and an empty list is returned instead of the error.
 */
using GarroRia.Plugin.Pkpass.Model.Db;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GarroRia.Plugin.Pkpass.Services
{
    internal class PassBookData: LocalDatabase
    {
        private static bool init = false;

        public PassBookData(string dbPath):base(dbPath)
        {
        }

        /// <summary>
        /// Returns every pass whose status is not the given id, so the argument excludes rather
        /// than selects.
        /// </summary>
        public Task<List<Pass>> Find(int passStatusId)
        {
            return Select<Pass>(i => i.PassStatusId != passStatusId);
        }

        public List<Pass> Find2(List<string> serialNumbers)
        {
            try
            {
                return Select<Pass>(i => serialNumbers.Contains(i.SerialNumber)).Result;
            }
            catch (Exception exception)
            {
                return HandleTruncate(exception);
            }
        }

        public Task<List<Pass>> Find(List<string> serialNumbers)
        {
            return Select<Pass>(i => serialNumbers.Contains(i.SerialNumber));
        }

        public async Task<List<Pass>> FindOrCreate()
        {
            try
            {
                var passes = (await Select<Pass>().ConfigureAwait(false));
                return passes.OrderBy(i => i.Title).ToList();
            }
            catch (Exception exception)
            {
                return HandleTruncate(exception);
            }
        }

        static object lockTruncate = new object();

        /// <summary>
        /// Under a static lock, recreates the Pass table at most once per process when the error
        /// says no such table, in either the exception or its inner exception; then returns get's
        /// result, or an empty list when get is null, as both callers here leave it.
        /// </summary>
        List<Pass> HandleTruncate(Exception exception, Func<List<Pass>> get = null)
        {
            lock (lockTruncate)
            {
                if (!init && (exception.Message.Contains("no such table") || exception.InnerException?.Message?.Contains("no such table") == true))
                {
                    Truncate<Pass>();
                    init = true;
                }
            }
            return get?.Invoke() ?? new List<Pass>();
        }

       
        public List<Pass> Find(string title, int passBookTypeId, bool ascending)
        {
            List<Pass> result;
            try
            {
                if (String.IsNullOrEmpty(title))
                {
                    // A type id of zero or less means no type filter; for example 3 keeps only
                    // passes with PassTypeId 3.
                    result = passBookTypeId > 0 ? Select<Pass>(i => i.PassTypeId == passBookTypeId).Result : Select<Pass>().Result;
                }
                else
                {
                    result = passBookTypeId > 0 ? Select<Pass>(i => i.Title.Contains(title) && i.PassTypeId == passBookTypeId).Result : Select<Pass>(i => i.Title.Contains(title)).Result;
                }
                if (!ascending)
                    result = result.OrderByDescending(i => i.Title).ToList();
                else
                    result = result.OrderBy(i => i.Title).ToList();
            }
            catch (Exception e)
            {
                // Here only the inner exception's message is checked, and the table is recreated
                // without the shared flag or lock.
                if (e.InnerException?.Message?.Contains("no such table") == true)
                   Truncate<Pass>();
                result = new List<Pass>();
            }
            return result;
        }

        public Task<List<Pass>> Find(Pass pass)
        {
            return Select<Pass>(i => i.SerialNumber == pass.SerialNumber);
        }

        public List<int> FindPassBookTypes()
        {
            return Select<Pass>().Result.Select(i => i.PassTypeId).Distinct().ToList();
        }

        public Task<int> Delete(Pass pass) => Delete<Pass>(pass);
    }
}
