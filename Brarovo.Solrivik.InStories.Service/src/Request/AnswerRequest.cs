/*
 * Pages by offset, in ascending order, through the answers under one parent id. The parentId
 * constructor starts at Count 5 and Offset 5, which skips the first five answers that
 * CommentsFeedRequest already embeds in each comment (answers with count 5, offset 0).
 * IncrementPage then moves Offset by Count, and Reset puts both back to 5.
 */
using Brarovo.Solrivik.Comun.Model;
using System;
using System.Dynamic;
using Xamarin.Forms;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class AnswerRequest : GraphQLRequest
    {
        public string ParentId{ get; set; }

        public int Count { get; private set; }

        public int Offset { get; private set; }

        public override string Query =>
            @"query($count:Int!, $offset:Int!, $parentId:String!)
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
                        isSiteActivated
                        activatedSitesId
                      }
                      userId
                      parentId
                      id
                      value
                      notifiedUsers
                      {
                        id
                        username
                        isSiteActivated
                        activatedSitesId
                      }
                      tags
                      {
                        id
                        name
                      }
                      createdAt
                  }
                }";

        public override object Variables => new {
            count = Count.ToString(),
            offset = Offset.ToString(),
            parentId = ParentId
        };


        /// <summary>
        /// Leaves Count and Offset at 0 and ParentId null until they are set. Reset brings Count
        /// and Offset to 5 but does not touch ParentId.
        /// </summary>
        public AnswerRequest() { }
        private AnswerRequest(int count, int offset, string parentId)

        {
            Count = count;
            Offset = offset;
            ParentId = parentId;
        }

        public AnswerRequest(string parentId) : this(5, 5, parentId)
        {

        }

        public void Reset()
        {
            Count = 5;
            Offset = 5;
        }

        /// <summary>
        /// With Count at 5, Offset goes 5, then 10, then 15 across calls.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
