using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using System;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// Builds one page of top-level comments on a content item, newest first, each carrying one
    /// page of its answers.
    /// </summary>
    public class LogisticsLifeCommentRequest : GraphQLRequest
    {
        /// <summary>
        /// Gets the content identifier.
        /// </summary>
        /// <value>
        /// The content identifier.
        /// </value>
        public string
            ContentId
        { get; }
        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int
            Count
        {
            // Changes only through the constructor and Reset, so the page size stays the same
            // between pages.
            get;
            private set;
        }

        /// <summary>
        /// Gets the offset.
        /// </summary>
        /// <value>
        /// The offset.
        /// </value>
        public int
            Offset
        {
            // Zero-based position of the first top-level comment. It moves forward by Count on
            // each IncrementPage.
            get;
            private set;
        }

        /// <summary>
        /// Gets the count answer.
        /// </summary>
        /// <value>
        /// The count answer.
        /// </value>
        public int
            CountAnswer
        {
            // Number of answers fetched with each top-level comment. Both constructor and Reset
            // set it to 5.
            get;
            private set;
        }
        /// <summary>
        /// Gets the offset answer.
        /// </summary>
        /// <value>
        /// The offset answer.
        /// </value>
        public int
            OffsetAnswer
        {
            // Offset into each comment's answers. Nothing in this class moves it past zero, so
            // every page gets the first answers only.
            get;
            private set;
        }

        /// <summary>
        /// Gets the query.
        /// </summary>
        /// <value>
        /// The query.
        /// </value>
        public override string
            Query =>
            @"query($count:Int!, $offset:Int!, $contentId:String!, $countAnswer: Int! $offsetAnswer: Int!)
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

        /// <summary>
        /// Gets the variables.
        /// </summary>
        /// <value>
        /// The variables.
        /// </value>
        public override object
            Variables =>
            new
            {
                count = Count.ToString(),
                offset = Offset.ToString(),
                contentId = ContentId,
                countAnswer = CountAnswer,
                offsetAnswer = OffsetAnswer
            };

        /// <summary>
        /// Initializes a new instance of the <see cref="LogisticsLifeCommentRequest"/> class.
        /// </summary>
        /// <param name="count">The count.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="contentId">The content identifier.</param>
        /// <param name="countAnswer">The count answer.</param>
        /// <param name="offsetAnswer">The offset answer.</param>
        private LogisticsLifeCommentRequest(int count, int offset, string contentId, int countAnswer, int offsetAnswer)
        {
            // Every value is stored as given, with no range or null check. A negative count or
            // offset goes to the server unchanged.
            Count = count;
            Offset = offset;
            ContentId = contentId;
            CountAnswer = countAnswer;
            OffsetAnswer = offsetAnswer;
        }

        /// <summary>
        /// Starts at the first page with the configured page size and the first five answers per
        /// comment.
        /// </summary>
        public LogisticsLifeCommentRequest(string contentId) : this(GenericUtils.GetPageSize(), 0, contentId, 5, 0)
        {

        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            // Puts back the same starting state as the public constructor, so a list can be
            // reloaded from the top with the same content identifier.
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            CountAnswer = 5;
            OffsetAnswer = 0;
        }

        /// <summary>
        /// Increments the page.
        /// </summary>
        public void IncrementPage()
        {
            // Moves forward one full page. With a page size of 20, the offsets run 0, 20, 40.
            Offset += Count;
        }
    }
}
