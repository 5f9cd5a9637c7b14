/*
 * Pages through the answers to one parent comment in ascending order, with each answer's author
 * and photo, text, creation time, like count and like state. It starts at offset 5 with pages of
 * 5; Reset returns to that start, and IncrementPage moves forward a page.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class BoostYourPowerCadenasAnswerRequest : GraphQLRequest
    {
        public string ParentId { get; private set; }

        public int Count { get; private set; }

        public int Offset { get; private set; }

        public override string Query
        {
            get => @"query($count:Int!, $offset:Int!, $parentId:String!)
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
        }

        public override object Variables => new
        {
            count = Count.ToString(),
            offset = Offset.ToString(),
            parentId = ParentId
        };

        private BoostYourPowerCadenasAnswerRequest(int count, int offset, string parentId)
        {
            Count = count;
            Offset = offset;
            ParentId = parentId;
        }

        /// <summary>
        /// The defaults of 5 and 5 line up with BoostYourPowerCadenasCommentRequest, which embeds
        /// answers 0 to 4 of each comment, so this request begins at the sixth answer.
        /// </summary>
        public BoostYourPowerCadenasAnswerRequest(string parentId) : this(5, 5, parentId) { }

        public void Reset()
        {
            Count = 5;
            // Example: after two IncrementPage calls the offset is 15, and Reset puts it back to 5
            // with count 5.
            Offset = 5;
        }

        public void IncrementPage()
        {
            // Count stays 5, so the offsets run 5, 10, 15.
            Offset += Count;
        }
    }
}
