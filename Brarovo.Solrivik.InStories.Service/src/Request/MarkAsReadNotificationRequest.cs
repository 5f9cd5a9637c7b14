/*
 * Builds the mutation that marks one notification as read by id, returning its id and updated read
 * flag; the constructor's id is sent under the name id to match $id.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class MarkAsReadNotificationRequest : GraphQLRequest
    {
        #region Properties
        public string NotificationId { get; set; }

        public override string Query => @"mutation ($id: String!)
                {
                  markAsReadNotification(id: $id){
                    id
                    read
                  }

                }";

        public override object Variables =>
            new
            {
                id = NotificationId
            };
        #endregion

        #region Constructor
        public MarkAsReadNotificationRequest(string notificationId)
        {
            NotificationId = notificationId;
        }
        #endregion
    }
}
