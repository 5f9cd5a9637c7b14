/*
 * Builds a GraphQL query for one category: its name, description and options, plus a page of
 * subcategories with their own options. The category id is read from configuration each time
 * Variables is read, not stored. Count and Offset have private setters and are set only in the
 * constructor, to 20 and 0, so only the first 20 subcategories are requested.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    /// <summary>
    /// Request to retrieve the options in the multiple selector to filter projects by categories.
    /// </summary>
    public class BCParticipationCategoriesRequest : GraphQLRequest
    {
        public string StructureId { get; private set; }

        public int Count { get; private set; }

        public int Offset { get; private set; }

        public override string Query
        {
            get
            {
                // Options are requested at both levels, on each subcategory and on the category
                // itself, each as key/value pairs.
                return @"query($count:Int!, $offset:Int!, $id:String!)
                        {
                          category (id:$id) {
                            id
                            name
                            description
                            subcategories(count:$count, offset:$offset){
                              id
                              name
                              options {
                                key
                                value
                            }
                            }
                             options {
                                key
                                value
                            }
                          }
                        }";
            }
        }

        public override object Variables
        {
            get
            {
                // A missing projectStatusCategoryId key throws KeyNotFoundException each time
                // Variables is read, not at construction.
                return new
                {
                    count = Count.ToString(),
                    offset = Offset.ToString(),
                    id = ((Dictionary<string,object>)ConfigurationFacade.Configuration.BoostTheChange)["projectStatusCategoryId"].ToString()
                };
            }
        }

        /// <summary>
        /// Uses a fixed 20 rather than GenericUtils.GetPageSize, unlike the other paged requests.
        /// </summary>
        public BCParticipationCategoriesRequest()
        {
            Count = 20;
            Offset = 0;
        }
    }
}
