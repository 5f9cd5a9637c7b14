/*
 * Builds one GraphQL request that fetches two things at once. The first is the subcategories
 * (first 20) of a configured section category. The second is a page of header contents of a
 * configured structure, with their image media and media versions. Both ids come from the Fashion
 * configuration section in the constructor, and Count starts at the page size with Offset at 0.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class FashionHeaderRequest : GraphQLRequest
    {
        public string HeaderStructureId { get; set; }
        /// <summary>
        /// Set only in the constructor, unlike HeaderStructureId, which callers may replace.
        /// </summary>
        public string CategoryId { get; private set; }
        public int Count { get; set; }
        public int Offset { get; set; }

        /// <summary>
        /// Only the contents list follows $count and $offset. The subcategories list is always the
        /// first 20.
        /// </summary>
        public override string Query =>
            @"query ($headerStructureId: String!, $count: Int!, $offset: Int!,$categoryId: String!) {
                        category(id: $categoryId) {
                            subcategories(count: 20, offset: 0) {
                              id
                              name
                            }
                          }
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $headerStructureId}) {
                            nodes {
                              id
                              publishDate
                              contentVersionScope {
                                id
                                title
                                contentFields {
                                  ... on ContentFieldMedia {
                                    path
                                    media {
                                      ... on Image {
                                        id
                                        url
                                        path
                                        mediaVersions {
                                          diskstore
                                          mimetype
                                          version
                                          createDate
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";

        /// <summary>
        /// Each key matches a declared query variable. count and offset are sent as strings, such
        /// as "0".
        /// </summary>
        public override object Variables => new
        {
            headerStructureId = HeaderStructureId,
            categoryId = CategoryId,
            count = Count.ToString(),
            offset = Offset.ToString(),
        };

        /// <summary>
        /// This type has no paging helpers, so a caller pages by setting Offset directly.
        /// </summary>
        public FashionHeaderRequest()
        {
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            HeaderStructureId = ConfigurationFacade.Configuration.Fashion["headerStructureId"].ToString();
            CategoryId = ConfigurationFacade.Configuration.Fashion["sectionCategoryId"].ToString();
        }
    }
}
