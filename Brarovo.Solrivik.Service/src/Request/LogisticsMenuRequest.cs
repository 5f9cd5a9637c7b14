/*
 * Builds a GraphQL query for a page tree. For each node it reads name, page id, path, url, type,
 * hidden flag, options and image url. Children are requested down to four levels below the root.
 */
using Brarovo.Solrivik.Comun.Model;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service.Request
{
    public class LogisticsMenuRequest : GraphQLRequest
    {
        public string TreeId { get; private set; }

        public override string Query => @"query($treeId:String!){pageTree(treeId:$treeId){id tree {name pageId children{pageId name path url pageType hidden options{key value}imageMedia{url}children{pageId name path url pageType hidden options{key value}imageMedia{url}children{pageId name path url pageType hidden options{key value}imageMedia{url}children{pageId name path url pageType hidden options{key value}imageMedia{url}}}}}}}}";

        public override object Variables => new { treeId = TreeId };

        /// <summary>
        /// `TreeId` is set only here, behind a private setter, so every instance sends `treeId` as
        /// an empty string.
        /// </summary>
        public LogisticsMenuRequest()
        {
            TreeId = string.Empty;
        }
    }
}
