/*
 * Builds a paged GraphQL query for the answers to one parent comment, oldest first (order ASC).
 * Paging starts at offset 5 with pages of 5, so the first five answers are skipped from the
 * outset. Reset returns to that same starting point.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ArticleAnswerRequest : GraphQLRequest
    {
        public string ParentId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        
        public override string Query 
        {
            get; 
        } = @"query($count:Int!, $offset:Int!, $parentId:String!)
                {
                  answers(count: $count, offset: $offset, parentId: $parentId, order : ASC) {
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
                }";
        /// <summary>
        /// Count and Offset go as strings, so the first request sends count "5" and offset "5".
        /// </summary>
        public override object Variables
            => new
            {
                count = Count.ToString(),
                offset = Offset.ToString(),
                parentId = ParentId,
            };

        /// <summary>
        /// Private, so callers can only get the fixed 5/5 start through the public constructor.
        /// </summary>
        private ArticleAnswerRequest(int count, int offset, string parentId) : base()
        {
            Count = count;
            Offset = offset;
            ParentId = parentId;
        }
        public ArticleAnswerRequest(string parentId) : this(5, 5, parentId) {}

        public void Reset()
        {
            Count = 5;
            Offset = 5;
        }

        /// <summary>
        /// Advances by Count: with the defaults, offsets run 5, 10, 15.
        /// </summary>
        public void IncrementPage()
            => Offset += Count;
    }
}
