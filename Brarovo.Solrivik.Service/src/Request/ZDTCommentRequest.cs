/*
 * Pages through the comments of one content in DESC order, and for each comment also loads a slice
 * of its answers. The content id is fixed at construction. Count and Offset page the comments,
 * while CountAnswer and OffsetAnswer page the answers inside every returned comment.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
	public class ZDTCommentRequest : GraphQLRequest
    {
        public string ContentId { get; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        public int CountAnswer { get; private set; }
        public int OffsetAnswer { get; private set; }

        public override string Query
        {
			get
			{
                // GraphQL treats commas as optional separators, so the missing comma between the
                // $countAnswer and $offsetAnswer declarations still parses. The same answer count
                // and offset apply to every comment in the page.
                return @"query($count:Int!, $offset:Int!, $contentId:String!, $countAnswer: Int! $offsetAnswer: Int!)
                {
                  comments (count: $count, offset: $offset, contentId: $contentId, order:DESC) 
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
            }
        }

		/// <summary>
		/// Comment Count and Offset are sent as strings, while the answer count and offset go out
		/// as integers.
		/// </summary>
		public override object Variables { get => new { count = Count.ToString(), offset = Offset.ToString(), contentId = ContentId, countAnswer = CountAnswer, offsetAnswer = OffsetAnswer }; }

		/// <summary>
		/// Private, so every instance created from outside starts from the defaults of the public
		/// constructor.
		/// </summary>
		private ZDTCommentRequest(int count, int offset, string contentId, int countAnswer, int offsetAnswer)
        {
            Count = count;
            Offset = offset;
            ContentId = contentId;
            CountAnswer = countAnswer;
            OffsetAnswer = offsetAnswer;
        }

        /// <summary>
        /// Page size comes from GenericUtils.GetPageSize, and each comment gets five answers
        /// starting from offset 0.
        /// </summary>
        public ZDTCommentRequest(string contentId) : this(GenericUtils.GetPageSize(), 0, contentId, 5, 0) { }

        /// <summary>
        /// Restores all four paging values to what the public constructor sets, including a fresh
        /// GetPageSize read, so the next send starts from the top again.
        /// </summary>
        public void Reset()
        {
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            CountAnswer = 5;
            OffsetAnswer = 0;
        }

        /// <summary>
        /// Only the comment Offset moves; answer paging keeps its current values.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
