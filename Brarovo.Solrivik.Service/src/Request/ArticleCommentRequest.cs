/*
 * Builds a paged GraphQL query for the comments on a content item. Each comment comes with its
 * author, its total answer count, and an embedded page of its answers. Two separate paging pairs
 * exist: Count/Offset page the comments, starting at the app page size and 0, while
 * CountAnswer/OffsetAnswer limit each comment's embedded answers to 5 from offset 0. IncrementPage
 * moves only the comment offset, and Reset restores all four values.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class ArticleCommentRequest : GraphQLRequest
    {
        public string ContentId { get; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        public int CountAnswer { get; private set; }
        public int OffsetAnswer { get; private set; }
        
        /// <summary>
        /// countAnswers is the full number of answers, while answers holds at most CountAnswer of
        /// them. The two differ whenever a comment has more than 5 answers.
        /// </summary>
        public override string Query 
        { 
            get; 
        } = @"query($count:Int!, $offset:Int!, $contentId:String!, $countAnswer: Int! $offsetAnswer: Int!)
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
                    }
                  }
                }";
        /// <summary>
        /// The comment paging values are sent as strings and the answer paging values as ints. With
        /// a page size of 20, the request sends count "20" and countAnswer 5.
        /// </summary>
        public override object Variables
            => new
            {
                count = Count.ToString(),
                offset = Offset.ToString(),
                contentId = ContentId,
                countAnswer = CountAnswer,
                offsetAnswer = OffsetAnswer
            };

        private ArticleCommentRequest(
            int count,
            int offset,
            string contentId,
            int countAnswer,
            int offsetAnswer) : base()
        {
            Count = count;
            Offset = offset;

            ContentId = contentId;
            CountAnswer = countAnswer;
            OffsetAnswer = offsetAnswer;
        }

        public ArticleCommentRequest(string contentId) : this(
            GenericUtils.GetPageSize(), 
            0,
            contentId,
            5,
            0
          ){}

        public void Reset()
        {
            // Rereads the page size instead of keeping the value from construction.
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            CountAnswer = 5;
            OffsetAnswer = 0;
        }

        /// <summary>
        /// Only the comment offset moves. OffsetAnswer stays 0, so every page embeds the first 5
        /// answers of each comment.
        /// </summary>
        public void IncrementPage()
            => Offset += Count;
    }
}
