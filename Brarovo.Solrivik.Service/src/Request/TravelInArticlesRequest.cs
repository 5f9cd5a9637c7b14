/*
 * Pages through article content items of the configured TravelIn article structure, optionally
 * filtered by category ids. Each item comes back with its id, dates, comment data, title, and
 * text, HTML and image fields. A caller builds one request, reads Variables to send the current
 * page, then calls IncrementPage to move Offset forward by Count before the next send.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class TravelInArticlesRequest : GraphQLRequest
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
        /// A new object is built on each read, so it always reflects the Offset left by the last
        /// IncrementPage.
        /// </summary>
        public override object Variables => new {
            structureId = StructureId,
            count = Count,
                offset = Offset,
                categoryIds = CategoryIds
            };

        /// <summary>
        /// Sets the shared defaults: the structure id from configuration, the page size from
        /// GenericUtils, and offset 0. The public constructor runs it first through this().
        /// </summary>
        private TravelInArticlesRequest() 
        {
            
            StructureId = ConfigurationFacade.Configuration.TravelIn["articleStructureId"].ToString();
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }

        public TravelInArticlesRequest(string[] categoryIds = null) : this()
        {
            
            StructureId = ConfigurationFacade.Configuration.TravelIn["articleStructureId"].ToString();
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            // A null argument becomes an empty array, so categoryIds is always sent as a list,
            // never as null.
            CategoryIds = categoryIds ?? new string[] { };
        }

        public void IncrementPage()
        {
            // With a page size of 10, offsets run 10, 20, 30 over successive calls.
            Offset += Count;
        }
    }
}
