/*
 * Builds a paged GraphQL query for the comments of one content item. Each comment carries its
 * author, like and answer counts, whether the current user liked it, and a first window of its
 * answers. The comment page size comes from GenericUtils.GetPageSize, and the answer window is the
 * first five. IncrementPage moves only the comment page. Further answers are fetched separately
 * with JoinLifeAnswerRequest, starting at offset 5.
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class JoinLifeCommentRequest : GraphQLRequest
    {
        public string ContentId { get; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        public int CountAnswer { get; private set; }
        public int OffsetAnswer { get; private set; }

        /// <summary>
        /// The nested answers field applies $countAnswer and $offsetAnswer to every comment on the
        /// page, so all comments get the same answer window.
        /// </summary>
        public override string Query => @"query($count:Int!, $offset:Int!, $contentId:String!, $countAnswer: Int! $offsetAnswer: Int!)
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
                      photoMedia {
                          id
                          url
                      }
                    } 
                    countAnswers
                    countLikes
                    iLike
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
                      }
                      userId
                      parentId
                      id
                      value
                      createdAt
                      countLikes
                      iLike
                    }
                  }
                }";

        /// <summary>
        /// Count and Offset are sent as strings; countAnswer and offsetAnswer are sent as numbers.
        /// </summary>
        public override object Variables => new { count = Count.ToString(), offset = Offset.ToString(), contentId = ContentId, countAnswer = CountAnswer, offsetAnswer = OffsetAnswer };

        private JoinLifeCommentRequest(int count, int offset, string contentId, int countAnswer, int offsetAnswer)
        {
            Count = count;
            Offset = offset;
            ContentId = contentId;
            CountAnswer = countAnswer;
            OffsetAnswer = offsetAnswer;
        }

        /// <summary>
        /// Starts at the first comment page, with the answer window at five answers from offset 0.
        /// </summary>
        public JoinLifeCommentRequest(string contentId) : this(GenericUtils.GetPageSize(), 0, contentId, 5, 0) { }

        public void Reset()
        {
            // Sets all four values back to the constructor's defaults. The page size is read
            // again, so it reflects the current GetPageSize result.
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            CountAnswer = 5;
            OffsetAnswer = 0;
        }

        public void IncrementPage()
        {
            // Advances only the comment offset: with a page size of 10, Offset goes 0, 10, 20. The
            // answer window stays the same.
            Offset += Count;
        }
    }
}
