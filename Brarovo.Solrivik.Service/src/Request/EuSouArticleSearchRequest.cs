/*
 * Builds a paged GraphQL advanced search over contents, newest publish date first, limited to the
 * article structure id read from configuration and, when search text is given, to matching terms.
 * Each node returns its id, publish date, like and comment data, iLike, title, and text, selector
 * and media fields, where media gives only url and mime types. Calling IncrementPage moves Offset
 * one page on, and the next read of Variables carries the new offset.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class EuSouArticleSearchRequest : GraphQLRequest
    {
        /// <summary>
        /// SubQuery is the search expression passed as $query. It is built once in the constructor
        /// and not changed afterwards.
        /// </summary>
        public string SubQuery { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }

        public override string Query => @"query ($count: Int, $offset: Int, $query: String) {
	                      contentsAdvancedSearch(count: $count, offset: $offset, query: $query, sort: {field: PUBLISH_DATE, sortType: DESC}) {
                            nodes {
                              id
                              publishDate
                              allowsLikes
                              countLikes
                              countComments
                              allowsComments
                              iLike
                              contentVersionScope {
                                title
                                contentFields {
                                  ... on ContentFieldText {
                                    path
                                    value
                                  }
                                  ... on ContentFieldSelector {
                                    path
                                    selectedOptions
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
                                      ... on Video {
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

        public override object Variables
        {
            get
            {
                return new
                {
                    count = this.Count,
                    offset = this.Offset,
                    query = SubQuery
                };
            }
        }

        public EuSouArticleSearchRequest(string searchInpunt)
        {
            // The structure filter is always the first clause. With a configured id of abc, the
            // expression reads structureId: 'abc'.
            this.SubQuery = $"{ "structureId"}: '{ ConfigurationFacade.Configuration.EuSou["articleStructureId"] }'";

            if (searchInpunt.IsNotNullOrEmpty())
            {
                // The input is inserted between single quotes with backslashes and quotes escaped,
                // so the search text stays inside the quoted value.
                string escapedInput = searchInpunt.Replace("\\", "\\\\").Replace("'", "\\'");
                // Search text is joined with AND, so results must match both clauses. For the
                // input it's, the expression becomes structureId: 'abc' AND terms: 'it\'s'.
                this.SubQuery += " AND " + $"terms: '{ escapedInput }'";
            }

            // Count stays fixed for the instance; only Offset moves, through IncrementPage.
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }

        public void IncrementPage()
        {
            // Offset advances by one page; with a page size of 20 it goes 0, 20, 40 on successive
            // calls.
            Offset += Count;
        }
    }
}
