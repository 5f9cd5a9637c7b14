/*
 * Builds a GraphQL read of one page tree. The tree id comes from the Franchisees configuration
 * section or the General section, depending on Globals.IsFranchisee at construction time.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils.Globals;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Request
{
    public class MenuRequest : GraphQLRequest
    {
        public string TreeId { get; private set; }
        /// <summary>
        /// Children are requested four levels below the root entry of the tree. Pages deeper than
        /// that are not returned.
        /// </summary>
        public override string Query =>
          @"query($treeId:String!){pageTree(treeId:$treeId){id tree {name pageId children{pageId name path url pageType hidden options{key value}imageMedia{url}children{pageId name path url pageType hidden options{key value}imageMedia{url}children{pageId name path url pageType hidden options{key value}imageMedia{url}children{pageId name path url pageType hidden options{key value}imageMedia{url}}}}}}}}";

        public override object Variables
        {
            get
            {
                return new
                {
                    treeId = this.TreeId
                };
            }
        }



        public MenuRequest()
        {
            // The flag is read only once, when the object is built. A change to it afterwards does
            // not affect an existing instance.
            if (Globals.IsFranchisee)
            {
                this.TreeId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.Franchisees)["treeId"].ToString();
            }
            else
            {
                this.TreeId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.General)["treeId"].ToString();

            }

        }
    }
}
