/*
 * Pages through the answers under one parent comment in ascending order, returning each answer's
 * author, text, date and like data. The window is five answers wide. It starts at offset 5,
 * skipping the first five answers, and `Reset` returns it to that start. `IncrementPage` moves it
 * forward by one window.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class LogisticsLifeAnswerRequest : GraphQLRequest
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

        /// <summary>
        /// `count` and `offset` are sent as decimal text, for example "5" and "10" after one
        /// `IncrementPage`.
        /// </summary>
        public override object Variables => new { count = Count + "", offset = Offset + "", parentId = ParentId };

        /// <summary>
        /// Private, so every instance is created through the public constructor with count 5 and
        /// offset 5.
        /// </summary>
        private LogisticsLifeAnswerRequest(int count, int offset, string parentId)
        {
            Count = count;
            Offset = offset;
            ParentId = parentId;
        }

        /// <summary>
        /// The first request asks for answers 6 to 10 in ascending order, if the server applies the
        /// offset in that order.
        /// </summary>
        public LogisticsLifeAnswerRequest(string parentId) : this(5, 5, parentId)
        { }

        /// <summary>
        /// Restores the window to count 5 and offset 5. `ParentId` is left as it was, so the same
        /// thread of answers is read again from that point.
        /// </summary>
        public void Reset()
        {
            Count = 5;
            Offset = 5;
        }

        /// <summary>
        /// Adds `Count` to `Offset`: 5, then 10, then 15.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
