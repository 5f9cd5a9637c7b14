/*
 * Builds the GraphQL query that reads one follow record by id, returning its mutual and validated
 * flags together with the profile summary, following state and site activation data of both the
 * user who follows and the user who is followed. The id passed to the constructor is the only
 * input and reaches the server through Variables.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class FollowNotificationRequest : GraphQLRequest
         {
        #region Properties
        /// <summary>
        /// Private setter: only the constructor writes it, so one instance always asks for the same
        /// follow record.
        /// </summary>
        public string TargetEntityId { get; private set; }

        public override string Query => @"query ($targetEntityId: String!) {
                          follow(id: $targetEntityId) {
                            id
                            mutualFollow
                            validated
                            userOrigin {
                              id
                              username
                              firstName
                              middleName
                              lastName
                              photoMedia {
                                id
                                url
                              }
                              followingState
                              isSiteActivated
                              activatedSitesId
                            }
                            userDestination {
                              id
                              username
                              firstName
                              middleName
                              lastName
                              photoMedia {
                                id
                                url
                              }
                              followingState
                              isSiteActivated
                              activatedSitesId
                            }
                          }
                        }";

        /// <summary>
        /// Rebuilt on each read; the property name targetEntityId has to match the $targetEntityId
        /// variable declared in Query for the id to fill it.
        /// </summary>
        public override object Variables =>
            new
            {
                targetEntityId = TargetEntityId
            };
        #endregion

        #region Constructor
        public FollowNotificationRequest(string targetEntityTargetEntityId)
        {
            TargetEntityId = targetEntityTargetEntityId;
        }
        #endregion
    }
}
