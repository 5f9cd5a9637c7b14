/*
 * Builds the deleteContent mutation for the content id given to the constructor, which the
 * required $contentId variable carries.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class RemoveContentRequest : GraphQLRequest
    {
        /// <summary>
        /// Has a public setter, so the id can be changed after construction, and the next read of
        /// Variables sends the new value.
        /// </summary>
        public String ContentId { get; set; }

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
                return new
                {
                    contentId = this.ContentId
                };
            }
        }

        public RemoveContentRequest(string contentId)
            : base()
        {
            this.ContentId = contentId;
        }
    }
}
