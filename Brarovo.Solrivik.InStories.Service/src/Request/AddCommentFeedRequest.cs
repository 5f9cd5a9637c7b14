/*
 * Builds the GraphQL mutation that posts a comment on a content item. The constructor stores the
 * content id and the text, and Variables nests them in the $comment input. The reply returns the
 * new comment with its id, creation time, author, notified users and tags.
 */
using Brarovo.Solrivik.Comun.Model;
using System.Dynamic;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class AddCommentFeedRequest : GraphQLRequest
    {
        public string ContentId { get; set; }

        public string Value { get; set; }

        public override string Query => @"mutation($comment:CommentInput)
                {
                  comment(comment:$comment)
                  {
                    id
                    createdAt
                    value
                    author 
                    {
                      id
                      username
                      firstName
                      middleName
                      lastName
                      photoMedia
                      {
                        id
                        url
                      }
                    }
                    notifiedUsers {
                      id
                      username
                      isSiteActivated
                      activatedSitesId
                    }
                    tags {
                      id
                      name
                    }
                  } 
                }";

        /// <summary>
        /// Built anew on each read, so later changes to ContentId or Value show up in the next
        /// request. The member names contentId and value become the fields of $comment.
        /// </summary>
        public override object Variables => new
        {
            comment = new
            {
                contentId = ContentId,
                value = Value
            }
        };

        public AddCommentFeedRequest(string contentId, string comment)
        {
            ContentId = contentId;
            Value = comment;
        }
    }
}
