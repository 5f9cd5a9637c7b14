/*
 * Gives a group summary a title, taken from a GraphQL element or from a JSON item; everything else
 * comes from the base constructor.
 */
using System.Linq;
using Brarovo.Solrivik.BoostTheChange.Service.Model;

namespace Brarovo.Solrivik.BoostTheChange.Model
{
    /// <summary>
    /// The summary of a group of observations: a title for the group.
    /// </summary>
    public class ObservationSummaryItem : ObservationBaseItem
    {
        public ObservationSummaryItem()
        {
        }

        public ObservationSummaryItem(BCBaseElement element) : base(element)
        {
            // The title content field comes first, and its first value is used; when that field or
            // its value is missing, the content's own Title is used instead.
            Title = element.Content?.ContentFields?.FirstOrDefault(field => field?.Path == TITLE_PATH)?.Value?.FirstOrDefault()
                    ?? element.Content?.Title;
        }

        public ObservationSummaryItem(BCJasonBaseItem item, string notificationType = "", string notificationNewContentId = "")
            : base(item, notificationType, notificationNewContentId)
        {
            Title = item.Fields?.Title;
        }
    }
}
