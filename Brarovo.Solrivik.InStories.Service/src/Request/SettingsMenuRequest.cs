/*
 * Builds the query for a page tree, returning its root name and page id and, for each child, name,
 * path, URL, page type and hidden flag; the tree id comes from the InStories configuration section
 * under treeId.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class SettingsMenuRequest : GraphQLRequest
    {
        #region Properties
        public string TreeId { get; private set; }

        public override string Query => @"query ($treeId: String!) {
                          pageTree(treeId: $treeId) {
                              tree{
                                name
                                pageId
                                children {
                                  name
                                  path
                                  url
                                  pageType
                                  hidden
                                }
                              }
                          }
                        }";

        public override object Variables =>
            new
            {
                treeId = TreeId
            };

        #endregion
        #region Constructor
        /// <summary>
        /// The id is read from configuration once, here, and kept with a private setter, so a later
        /// configuration change needs a new instance.
        /// </summary>
        public SettingsMenuRequest()
        {
            TreeId = ConfigurationFacade.Configuration.InStories["treeId"].ToString();
        }
        #endregion
    }
}
