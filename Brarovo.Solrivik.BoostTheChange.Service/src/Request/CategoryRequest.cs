/*
 * Loads contents of a given structure with their text and image fields and each content's
 * categories. For every category it also returns the first 20 subcategories, sorted by ascending
 * priority, with their translatable names. Count and Offset are set to 20 and 0 by the constructor
 * and have private setters, so an instance always requests the first 20 contents.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using System;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    public class CategoryRequest : GraphQLRequest
    {
        public String StructureId { get; private set; }

        public Int32 Count { get; private set; }

        public Int32 Offset { get; private set; }

        public override String Query
        {

            get
            {
                // The subcategory page size and sort are written into the query text rather than
                // passed as variables, so they stay 20 and ascending priority whatever Count and
                // Offset hold. At most 20 subcategories come back per category, and
                // countSubcategories reports how many children each of those has.
                return   @"query ($count: Int!, $offset: Int!, $structureId: String!) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId}) {
                            nodes {
                              id
                              categories {
                                id
                                name
                                parentId
                                subcategories(count: 20, offset: 0, sort: {field: PRIORITY, sortType: ASC}) {
                                  id
                                  name
                                  priority
                                  countSubcategories
                                  nameTranslatable {
                                    defaultLocale
                                    value {
                                      value
                                      key
                                    }
                                  }
                                }
                              }
                              contentVersionScope {
                                contentFields {
                                  ... on ContentFieldText {
                                    path
                                    value
                                  }
                                  ... on ContentFieldMedia {
                                    path
                                    media {
                                      ... on Image {
                                        url
                                        mediaVersions {
                                          mimetype
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";
            }
        }

        public override Object Variables
        {

            // The structure id comes from the constructor argument, not from configuration, so one
            // class serves any structure the caller names.
            get { return new { count = Count.ToString(), offset = Offset.ToString(), structureId = StructureId }; }

        }

        #region Constructor

        public CategoryRequest(String structureId) : base()
        {
            this.StructureId = structureId;
            Count = 20;
            Offset = 0;
        }

        #endregion

    }
}
