/*
 * Async contract for activity items, notifications filtered by category and an optional type, and
 * the notification count; the paging values count and offset are passed as strings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.BoostTheChange.Service.Model.Activity;

namespace Brarovo.Solrivik.BoostTheChange.Service.Services
{
    public interface IBCActivityService
    {
        Task<List<BCJasonBaseItem>> GetMyActivities(string category, string count, string offset);

        Task<List<BCMyNotifications>> GetMyNotifications(string category, string count, string offset, string notificationType = null);

        Task<BCNotificationsCount> GetMyNotificationCount();
    }
}
