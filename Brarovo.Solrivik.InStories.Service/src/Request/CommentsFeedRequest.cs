/*
 * Fetches one page of comments on a content item, with each comment's answer count and its first
 * answers. Comments are paged by offset, with a page size from GenericUtils.GetPageSize(). Answers
 * use their own CountAnswer and OffsetAnswer, which the public constructor and Reset fix at 5 and
 * 0. IncrementPage advances only the comment offset, so every page embeds just the first five
 * answers of its comments, and later answers are left to AnswerRequest.
 */
using Brarovo.Solrivik.Comun.Model;
using System;
using System.Dynamic;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class CommentsFeedRequest : GraphQLRequest
    {
        public string ContentId { get; set; }

        /// <summary>
        /// Page size for comments, taken from GenericUtils.GetPageSize() when the request is built
        /// or reset.
        /// </summary>
        public int Count { get; private set; }

        public int Offset { get; private set; }

        /// <summary>
        /// How many answers each comment embeds; the query passes it as the count argument of the
        /// nested answers field.
        /// </summary>
        public int CountAnswer { get; private set; }

        public int OffsetAnswer { get; private set; }

        public override string Query =>
            @"query($countAnswer: Int! $offsetAnswer: Int!, $count:Int!, $offset:Int!, $contentId:String!)
                {
                  comments (count: $count, offset: $offset, contentId: $contentId) 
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
                      isSiteActivated
                      activatedSitesId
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
                    countAnswers
                    answers(count: $countAnswer, offset: $offsetAnswer) {
                      author
                      {
                        id
                        username
                        firstName
                        middleName
                        lastName
                        photoMedia {
                          id
                          url
                        }
                        isSiteActivated
                        activatedSitesId
                      }
                      userId
                      parentId
                      id
                      value
                      notifiedUsers
                      {
                        id
                        username
                        isSiteActivated
                        activatedSitesId
                      }
                      tags
                      {
                        id
                        name
                      }
                      createdAt
                    }
                  }
                }";

        /// <summary>
        /// Each read builds a new object from the current paging state, so a call to IncrementPage
        /// or Reset takes effect on the next request.
        /// </summary>
        public override object Variables => new
        {
            count = Count.ToString(),
            offset = Offset.ToString(),
            contentId = ContentId,
            countAnswer = CountAnswer,
            offsetAnswer = OffsetAnswer
        };

        private CommentsFeedRequest(int count, int offset, int countAnswer, int offsetAnswer, string contentId)
                
        {
            Count = count;
            Offset = offset;
            ContentId = contentId;
            CountAnswer = countAnswer;
            OffsetAnswer = offsetAnswer;
        }

        public CommentsFeedRequest(string contentId) : this(Comun.Utils.GenericUtils.GetPageSize(), 0, 5, 0, contentId)
        {
            
        }

        /// <summary>
        /// Returns to the first page of comments. The page size is read again here, so a change in
        /// GetPageSize() is picked up.
        /// </summary>
        public void Reset()
        {
            Count = Comun.Utils.GenericUtils.GetPageSize();
            Offset = 0;
            CountAnswer = 5;
            OffsetAnswer = 0;
        }

        /// <summary>
        /// With a page size of 10, Offset goes 0, 10, 20 across calls, while the answer offsets
        /// stay at 0.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
