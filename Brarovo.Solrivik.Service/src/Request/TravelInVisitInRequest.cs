/*
 * Pages through content items of the configured TravelIn visit-in structure, optionally filtered
 * by category ids. Each item comes back with its id, dates, comment data, title, and text, HTML
 * and image fields. Callers send Variables for the current page and call IncrementPage to step
 * Offset by Count before the next send.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class TravelInVisitInRequest : GraphQLRequest
    {
        private const string query = @"query ($count: Int!, $offset: Int!, $structureId: String!, $categoryIds: [String!]) {
                          contents(count: $count, offset: $offset, searchTerms: {categoryIds: $categoryIds, structureId: $structureId}) {
                            nodes {
                              id
                              publishDate
                              countComments
                              allowsComments
                              structureId
                              contentVersionScope {
                                title
                                contentFields {
                                  ... on ContentFieldText {
                                    path
                                    value
                                  }
                                  ... on ContentFieldHtml {
                                    path
                                    value
                                  }
                                  ... on ContentFieldMedia {
                                    path
                                    media {
                                      ... on Image {
                                        url
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }
                        ";

        public string StructureId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        public string[] CategoryIds { get; private set; }

        public override string Query => query;

        /// <summary>
        /// A fresh object is built on each read, so it reflects the latest Offset; count and offset
        /// go as numbers here, not as text.
        /// </summary>
        public override object Variables => new { 
                structureId = StructureId,
                count = Count,
                offset = Offset,
                categoryIds = CategoryIds
            };

        /// <summary>
        /// Private defaults run first through this(): the structure id under the visitInStructureId
        /// key, the page size from GenericUtils, and offset 0.
        /// </summary>
        private TravelInVisitInRequest() 
        {
            StructureId = ConfigurationFacade.Configuration.TravelIn["visitInStructureId"].ToString();
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }

        /// <summary>
        /// This is the only public way to build the request, since the parameterless constructor is
        /// private.
        /// </summary>
        public TravelInVisitInRequest(string[] categoryIds = null) : this()
        {            
            StructureId = ConfigurationFacade.Configuration.TravelIn["visitInStructureId"].ToString();
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            // Null becomes an empty array, so the query always gets a list for $categoryIds.
            CategoryIds = categoryIds ?? new string[] { };
        }

        public void IncrementPage()
        {
            // With a page size of 15, successive calls give offsets 15, 30, 45; no method moves
            // back or resets.
            Offset += Count;
        }
    }
}
