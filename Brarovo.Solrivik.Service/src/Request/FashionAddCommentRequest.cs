/*
 * Builds the GraphQL mutation that posts a comment on a content item. It returns the created
 * comment with its timestamp, author details and notified users. The content id and comment text
 * are nested under one comment input object in Variables.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class FashionAddCommentRequest : GraphQLRequest
    {
        public string ContentId { get; set; }

        public string Value { get; set; }

        public override string Query =>
          @"mutation($comment:CommentInput)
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
                      photoMediaId
                      inetPortraitUrl
                    }
                    notifiedUsers {
                      id
                      username
                    }
                  } 
                }";

        /// <summary>
        /// The nested object's keys contentId and value form the CommentInput passed as $comment.
        /// </summary>
        public override object Variables => new
        {
            comment = new
            {
                contentId = ContentId,
                value = Value
            }
        };

        public FashionAddCommentRequest(string contentId, string comment)
        {
            ContentId = contentId;
            Value = comment;
        }
    }
}
