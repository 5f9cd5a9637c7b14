/*
 * Builds a paged GraphQL query for the answers under one parent id, oldest first, with author
 * details, like counts and whether the current user liked each answer. By default it starts at
 * offset 5 with pages of 5. JoinLifeCommentRequest already embeds the first five answers of each
 * comment (countAnswer 5, offsetAnswer 0), so this query picks up right after them.
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class JoinLifeAnswerRequest : GraphQLRequest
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
        /// Count and Offset are converted to strings before they are sent.
        /// </summary>
        public override object Variables => new { count = Count.ToString(), offset = Offset.ToString(), parentId = ParentId };

        private JoinLifeAnswerRequest(int count, int offset, string parentId)
        {
            Count = count;
            Offset = offset;
            ParentId = parentId;
        }

        /// <summary>
        /// Pages start at offset 5, so the first call returns answers 6 to 10.
        /// </summary>
        public JoinLifeAnswerRequest(string parentId) : this(5, 5, parentId) { }

        public void Reset()
        {
            // Restores the constructor's paging; ParentId is unchanged.
            Count = 5;
            Offset = 5;
        }

        public void IncrementPage()
        {
            // Offset goes 5, 10, 15 and so on.
            Offset += Count;
        }
    }
}
