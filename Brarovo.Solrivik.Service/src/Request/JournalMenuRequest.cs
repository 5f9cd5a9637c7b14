/*
 * Builds a GraphQL query for a page tree: each node's name, page id, path, url, type, hidden flag,
 * options and image. Children are requested four levels below the root.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class JournalMenuRequest : GraphQLRequest
    {
        public string TreeId { get; private set; }

        public override string Query => @"query($treeId:String!){pageTree(treeId:$treeId){id tree {name pageId children{pageId name path url pageType hidden options{key value}imageMedia{url}children{pageId name path url pageType hidden options{key value}imageMedia{url}children{pageId name path url pageType hidden options{key value}imageMedia{url}children{pageId name path url pageType hidden options{key value}imageMedia{url}}}}}}}}";

        public override object Variables => new { treeId = TreeId };

        /// <summary>
        /// `TreeId` has a private setter and is assigned only here, so every instance sends
        /// `treeId` as an empty string.
        /// </summary>
        public JournalMenuRequest()
        {
            TreeId = string.Empty;
        }
    }
}
