/*
 * Builds a GraphQL query for a page of answers under a parent id in ascending order, using the
 * same query, window and methods as ZCHAnswerRequest. The window opens at count 5 and offset 5.
 * IncrementPage moves it forward by Count, and Reset sets both back to 5 and leaves ParentId as it
 * was.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZDTAnswerRequest : GraphQLRequest
    {

        public string ParentId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }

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
            // Count and Offset go out as strings, so 10 is sent as "10". Both are read fresh from
            // the properties on every call.
            return new
                {
                    count = Count.ToString(),
                    offset = Offset.ToString(),
                    parentId = ParentId

                };
            }

        }

        private ZDTAnswerRequest(int count, int offset, string parentId)
        {
            Count = count;
            Offset = offset;
            ParentId = parentId;
        }

        /// <summary>
        /// The first page fetched skips the first five answers and starts at the sixth.
        /// </summary>
        public ZDTAnswerRequest(string parentId) : this(5, 5, parentId)
        {
        }

        public void Reset()
        {
            Count = 5;
            Offset = 5;
        }
        public void IncrementPage()
        {
            // From the start, successive offsets are 5, 10, 15, with count fixed at 5 unless
            // something other than these methods changes it.
            Offset = Offset + Count;
        }

    }
}
