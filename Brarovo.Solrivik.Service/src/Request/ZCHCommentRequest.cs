/*
 * Builds a GraphQL query for one page of comments on a content item, each with its author, its
 * counters and a first slice of its answers. It keeps two windows. The comment window (Count,
 * Offset) pages with IncrementPage, and the nested answer window (CountAnswer, OffsetAnswer) stays
 * at 5 and 0. Reset puts both windows back to their starting values and keeps ContentId, so a
 * reload starts again from the first page.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZCHCommentRequest : GraphQLRequest
    {
        public string ContentId { get; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        public int CountAnswer { get; private set; }
        public int OffsetAnswer { get; private set; }

        /// <summary>
        /// The missing comma between $countAnswer and $offsetAnswer is harmless, because commas
        /// carry no meaning in GraphQL. The nested answers select the same fields as
        /// ZCHAnswerRequest, so both give one answer shape.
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
                      photoMediaId
                      photoMedia
                      {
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

        public override object Variables
        {
            get
            {
                // Comment count and offset are sent as strings, and the answer window is sent as
                // int values.
                return new
                {
                    count = Count.ToString(),
                    offset = Offset.ToString(),
                    contentId = ContentId,
                    countAnswer = CountAnswer,
                    offsetAnswer = OffsetAnswer
                };
            }
        }

        private ZCHCommentRequest(int count, int offset, string contentId, int countAnswer, int offsetAnswer)
        {
            Count = count;
            Offset = offset;
            ContentId = contentId;
            CountAnswer = countAnswer;
            OffsetAnswer = offsetAnswer;
        }

        /// <summary>
        /// Answers start at count 5 and offset 0, the same as Reset (count 5, offset 0). So
        /// the first load and a reset fetch the same nested answers.
        /// </summary>
        public ZCHCommentRequest(string contentId) : this(GenericUtils.GetPageSize(), 0, contentId, 5, 0)
        {
        }
        public void Reset()
        {
            // Reset calls GetPageSize again, so the comment page size follows its current value.
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            CountAnswer = 5;
            OffsetAnswer = 0;
        }

        public void IncrementPage()
        {
            // Only the comment offset moves, so each new page still brings the first five answers
            // of every comment. With a page size of 10, for example, the comment offsets run 0,
            // 10, 20.
            Offset = Offset + Count;
        }
    }
}
