/*
 * Builds a GraphQL query that asks the contents search for its category facets, with a category
 * tree up to four levels deep, filtered by an optional category, author list and structure list.
 * The constructor fixes a first page of 20 from offset 0. It then sets the structure and author
 * filters from its arguments and, when isZDT is set, from ZDT configuration keys picked by the
 * authorIds value. Variables passes those properties to the query's variables by name, so whatever
 * the constructor settles on is exactly what the request carries.
 */
using System;
using System.Linq;

using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class CategoriesAdvanceRequest : GraphQLRequest
    {
        public int Count { get; private set; }
        public int Offset { get; private set; }
        public string CategoryId { get; private set; }
        public string[] AuthorListId { get; private set; }        
        public string[] StructureListId { get; private set; }

        public override string Query
        {
            get
            {
                // Only the first two category levels return nameTranslatable. The third and fourth
                // levels return just id, name and path, so translated names are not available
                // below the second level.
                string query = @"query ($count: Int, $offset: Int, $categoryId: String, $structureListId: [String!], $authorIds: [String!]) {
                          contents(count: $count, offset: $offset, searchTerms: {structureType: CONTENT, facetTypeList: CATEGORY, categoryId: $categoryId, authorIds: $authorIds, structureListId: $structureListId}) {
                            facetsSearchInfo {
                              categories {
                                id
                                name
                                nameTranslatable {
                                  defaultLocale
                                  value {
                                    value
                                    key
                                  }
                                }
                                path
                                values {
                                  id
                                  name
                                  nameTranslatable {
                                    defaultLocale
                                    value {
                                      value
                                      key
                                    }
                                  }
                                  path
                                  values {
                                    id
                                    name
                                    path
                                    values {
                                      id
                                      name
                                      path
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";
                return query;
            }
        }

        public override object Variables
        {
            // Each property name must match a $-variable in Query. authorIds carries AuthorListId
            // and structureListId carries StructureListId, and a null array goes out as null into
            // the nullable list variables.
            get { return new { count = Count, offset = Offset, categoryId = CategoryId, authorIds = AuthorListId, structureListId = StructureListId }; }
        }

        public CategoriesAdvanceRequest(string categoryId = null, string authorIds = null, bool isZDT = false, bool isCC = false, string structureId = null)
        {
            this.Count = 20;
            this.Offset = 0;            
            this.CategoryId = categoryId;
            // A null or empty structureId leaves no structure filter. When isZDT is set, every
            // branch below replaces this value.
            this.StructureListId = structureId.IsNotNullOrEmpty() ? new string[] { structureId } : null;


            // authorIds also works as a keyword here. NEWS and HOME fall through to the last
            // branch, and INSTANT and DTMANAGERS each select one structure. Any other value is
            // read as a comma-separated author list.
            if (isZDT)
            {
                if (!authorIds.Equals("NEWS") && !authorIds.Equals("HOME") && !authorIds.Equals("DTMANAGERS") && !authorIds.Equals("INSTANT"))
                {
                    // isCC chooses between the
                    // postCommercialStructureId/workshopCommercialStructureId pair and the
                    // postStructureId/workshopStructureId pair. Either way, two structures are
                    // searched.
                    this.StructureListId = !isCC ? new string[] {
                        ConfigurationFacade.Configuration.ZDT["postStructureId"].ToString(),
                        ConfigurationFacade.Configuration.ZDT["workshopStructureId"].ToString()
                    } : new string[]
                    {
                        ConfigurationFacade.Configuration.ZDT["postCommercialStructureId"].ToString(),
                        ConfigurationFacade.Configuration.ZDT["workshopCommercialStructureId"].ToString()
                    };
                    // Split keeps empty entries. For example, "a,,b" gives ["a", "", "b"] and ","
                    // gives ["", ""], and the check below clears only the case where every entry
                    // is empty.
                    this.AuthorListId = authorIds.Split(',');
                }
                else if(authorIds.Equals("INSTANT"))
                {
                    this.StructureListId = new string[] { ConfigurationFacade.Configuration.ZDT["postStructureId"].ToString() };
                }
                else if (authorIds.Equals("DTMANAGERS"))
                {
                    this.StructureListId = new string[] { ConfigurationFacade.Configuration.ZDT["dtmStructureId"].ToString() };
                }
                else
                {
                    this.StructureListId = new string[]
                    {
                        ConfigurationFacade.Configuration.ZDT["articleStructureId"].ToString(),
                        ConfigurationFacade.Configuration.ZDT["weeklyStructureId"].ToString(),
                        ConfigurationFacade.Configuration.ZDT["dynamicBuenosDiasStructureId"].ToString()
                    };
                }
            }

            // An array made only of empty strings is dropped. For example, authorIds "" splits to
            // [""] and ends with no author filter instead of a filter on an empty id. A mix such
            // as ["a", ""] is kept as it is.
            if (this.AuthorListId != null)
            {
                if (AuthorListId.All(s => s.Equals(string.Empty)))
                {
                    this.AuthorListId = null;
                }
            }
        }
    }
}
