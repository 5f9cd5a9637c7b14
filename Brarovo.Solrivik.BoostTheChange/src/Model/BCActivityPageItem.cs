/*
 * Turns pages of REST contents or notifications into display items, appending every page to the
 * one shared Items collection. Both Add overloads overwrite HasMoreItems from the page just
 * received, so the flag describes only the latest page; the constructors add the first page and
 * later pages come through Add. Each content goes through Create, which picks the item type by
 * comparing its structure id with the configured ids, and contents matching none are dropped.
 * Notifications of the project type skip that check and become a project item.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    /// <summary>
    /// The user's contributions or notifications, page after page. Items are observations,
    /// observation summaries and projects; notifications carry their NotificationItem.
    /// </summary>
    public class BCActivityPageItem : ObservableObject
    {
        private const string PROJECT_NOTIFICATION_TYPE = "PROJECT";

        public bool HasMoreItems { get; private set; }

        public ObservableCollection<ObservableObject> Items { get; } = new ObservableCollection<ObservableObject>();

        public BCActivityPageItem(List<BCJasonBaseItem> items, int pageSize)
        {
            Add(items, pageSize);
        }

        public BCActivityPageItem(List<BCMyNotifications> notifications, int pageSize)
        {
            Add(notifications, pageSize);
        }

        /// <summary>
        /// Appends one page of plain contents; existing Items are kept.
        /// </summary>
        public void Add(List<BCJasonBaseItem> items, int pageSize)
        {
            // A full page means more may follow.
            HasMoreItems = items?.Count == pageSize;
            foreach (var item in items?.Where(i => i != null) ?? Enumerable.Empty<BCJasonBaseItem>())
            {
                // Empty strings mark the item as no notification; ObservationBaseItem builds a
                // NotificationItem only for a non-empty type.
                var created = Create(item, string.Empty, string.Empty);
                if (created != null)
                {
                    Items.Add(created);
                }
            }
        }

        public void Add(List<BCMyNotifications> notifications, int pageSize)
        {
            // As above, notifications with no Content still count toward a full page although the
            // loop drops them.
            HasMoreItems = notifications?.Count == pageSize;
            foreach (var notification in notifications?.Where(n => n?.Content != null) ?? Enumerable.Empty<BCMyNotifications>())
            {
                // Project notifications bypass the structure-id match, so a project notification
                // is kept even when Create would return null for its content.
                var created = notification.NotificationType == PROJECT_NOTIFICATION_TYPE
                    ? new BCProjectItem(notification.Content, notification.NotificationType, notification.NotificationContentId)
                    : Create(notification.Content, notification.NotificationType, notification.NotificationContentId);
                if (created != null)
                {
                    Items.Add(created);
                }
            }
        }

        /// <summary>
        /// The structure id decides the item: observation, summary, or else a project.
        /// </summary>
        private static ObservableObject Create(BCJasonBaseItem item, string notificationType, string notificationContentId)
        {
            // Configured ids are compared as strings through ToString, in the order observation,
            // summary, project; the first match wins.
            var configuration = ConfigurationFacade.Configuration.BoostTheChange;
            if (item.StructureId == configuration["observationStructureId"].ToString())
            {
                return new ObservationItem(item, notificationType, notificationContentId);
            }
            if (item.StructureId == configuration["observationSummaryStructureId"].ToString())
            {
                return new ObservationSummaryItem(item, notificationType, notificationContentId);
            }
            if (item.StructureId == configuration["projectStructureId"].ToString())
            {
                return new BCProjectItem(item, notificationType, notificationContentId);
            }
            // Unknown structure: both Add methods skip the null, so the content silently
            // disappears from the page.
            return null;
        }
    }
}
