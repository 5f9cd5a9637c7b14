/*
 * Builds a GraphQL mutation that submits a ContentInput as new content and reads back only the
 * created content's id. MediaParts is held on the request but does not enter Query or Variables.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class AddResponseToFormRequest: GraphQLRequest
    {
        public ContentInput ContentInput { get; }
        public IEnumerable<MediaPart> MediaParts { get; }

        public override string Query => @"mutation ($content: ContentInput!) {
                          content(content: $content) {
                            id
                          }
                        }";

        /// <summary>
        /// The anonymous property name content must match $content in Query, and a new object is
        /// built on each read of Variables.
        /// </summary>
        public override object Variables => new
        {
            content = ContentInput
        };

        public AddResponseToFormRequest(ContentInput contentInput, IEnumerable<MediaPart> mediaParts)
        {
            ContentInput = contentInput;
            MediaParts = mediaParts;
        }
    }
}
