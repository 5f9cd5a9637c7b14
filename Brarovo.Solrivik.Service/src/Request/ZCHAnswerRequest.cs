/*
 * Builds a GraphQL query for one page of answers under a parent, in ascending order, with a paging
 * window that callers move forward and can rewind. The window opens at count 5 and offset 5. Each
 * IncrementPage adds Count to Offset, and Reset returns both to 5 while keeping ParentId.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZCHAnswerRequest : GraphQLRequest
    {

        public string ParentId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }

        /// <summary>
        /// order : ASC asks the server for ascending order. Every answer comes with its author, its
        /// like count and whether the current user liked it.
        /// </summary>
        public override string Query => @"query($count:Int!, $offset:Int!, $parentId:String!)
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
                      countLikes
                      iLike
                  }
                }";

        public override object Variables
        {
            get
            {
            // Count and Offset are passed as their string forms, so 5 becomes "5". A new object is
            // built on each read, so it reflects the window as it is at that moment.
            return new
                {
                    count = Count.ToString(),
                    offset = Offset.ToString(),
                    parentId = ParentId

                };
            }

        }

        private ZCHAnswerRequest(int count, int offset, string parentId)
        {
            Count = count;
            Offset = offset;
            ParentId = parentId;
        }

        /// <summary>
        /// Starting at offset 5 lines up with ZCHCommentRequest, which loads the first five answers
        /// of a comment at offset 0.
        /// </summary>
        public ZCHAnswerRequest(string parentId) : this(5, 5, parentId)
        {
        }

        public void Reset()
        {
            Count = 5;
            Offset = 5;
        }
        public void IncrementPage()
        {
            // Pages step by Count, so from the start the offsets go 5, 10, 15.
            Offset = Offset + Count;
        }

    }
}
