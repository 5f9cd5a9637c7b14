/*
 * Builds the mutation that deletes one notification by id; it requests no fields back, and the
 * constructor's id is sent under the name id to match $id.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class RemoveNotificationRequest : GraphQLRequest
    {
        #region Properties
        public string NotificationId { get; set; }

        public override string Query => @"mutation ($id: String!)
                {
                  deleteNotification(id: $id)
                }";

        public override object Variables =>
            new
            {
                id = NotificationId
            };
        #endregion

        #region Constructor
        public RemoveNotificationRequest(string notificationId)
        {
            NotificationId = notificationId;
        }
        #endregion
    }
}
