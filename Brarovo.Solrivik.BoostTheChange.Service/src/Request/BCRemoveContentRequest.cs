/*
 * Builds a GraphQL mutation that deletes one content item by id. The mutation selects no fields,
 * so the response holds only deleteContent's scalar result. ContentId has a public setter, so the
 * target can change before the request is sent.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    public class BCRemoveContentRequest : GraphQLRequest
    {
        public string ContentId { get; set; }

        public override string Query
        {
            get
            {
                return @"mutation ($contentId: String!)
                {
                  deleteContent(contentId: $contentId)
                }";
            }
        }

        public override object Variables
        {
            get
            {
                return new { contentId = this.ContentId };
            }
        }

        public BCRemoveContentRequest(string contentId)
        {
            this.ContentId = contentId;
        }
    }
}
