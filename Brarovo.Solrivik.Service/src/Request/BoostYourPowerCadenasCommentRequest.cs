/*
 * Pages through the comments of a content item. Each comment comes with its author, counters, like
 * state and an embedded first slice of its answers. IncrementPage moves the comment window while
 * the answer window stays at its start. Reset restores both windows to their initial values. Later
 * answers of one comment can be fetched with BoostYourPowerCadenasAnswerRequest, which starts
 * where this slice ends.
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class BoostYourPowerCadenasCommentRequest : GraphQLRequest
    {
        public string ContentId { get; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        /// <summary>
        /// Number of answers embedded per comment; 5 by default.
        /// </summary>
        public int CountAnswer { get; private set; }
        /// <summary>
        /// Offset of the embedded answers; 0 by default and never moved by IncrementPage.
        /// </summary>
        public int OffsetAnswer { get; private set; }

        public override string Query
        {
            // The answers field sits inside each comment, so countAnswer and offsetAnswer apply to
            // every comment on the page alike.
            get => @"query($count:Int!, $offset:Int!, $contentId:String!, $countAnswer: Int! $offsetAnswer: Int!)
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
        }

        /// <summary>
        /// Read on each access, so it reflects any Reset and IncrementPage calls made before
        /// sending.
        /// </summary>
        public override object Variables => new
        {
            count = Count.ToString(),
            offset = Offset.ToString(),
            contentId = ContentId,
            countAnswer = CountAnswer,
            offsetAnswer = OffsetAnswer,
        };

        private BoostYourPowerCadenasCommentRequest(int count, int offset, string contentId, int countAnswer, int offsetAnswer)
        {
            Count = count;
            Offset = offset;
            ContentId = contentId;
            CountAnswer = countAnswer;
            OffsetAnswer = offsetAnswer;
        }

        /// <summary>
        /// Example: a page size of 20 gives comments 0 to 19, each with its answers 0 to 4.
        /// </summary>
        public BoostYourPowerCadenasCommentRequest(string contentId) : this(GenericUtils.GetPageSize(), 0, contentId, 5, 0) { }

        public void Reset()
        {
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            CountAnswer = 5;
            OffsetAnswer = 0;
        }

        public void IncrementPage()
        {
            // Only the comment offset moves here; the answer count and offset keep their values.
            Offset += Count;
        }
    }
}
