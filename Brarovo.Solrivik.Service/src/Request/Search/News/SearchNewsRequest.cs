/*
 * Builds a paged GraphQL contents search for news across two structures, a global and a local one,
 * whose ids are read from the InetWeb configuration section when the request is constructed. The
 * query asks for each node's id, create date, title and a mix of text, media, HTML and nested
 * group fields, plus page info with the next cursor and total. Count, Offset and SearchTerm are
 * inherited from BaseSearchRequest, and Variables reads their current values each time it is
 * evaluated.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request.Search.News
{
    public class SearchNewsRequest : BaseSearchRequest
    {
        /// <summary>
        /// Private, so callers cannot change the structures; it is filled once in the constructor
        /// and only read back through Variables.
        /// </summary>
        string[] StructureListId { get; set; }

        public override string Query => @"query($count:Int,$offset: Int,$searchTerms: ContentSearchTerms)
{
  contents(count:$count,offset:$offset,searchTerms: $searchTerms) {
    nodes {
        id,
        createDate,
        contentVersionScope{
            title,
            contentFields{
                __typename
                ... on ContentFieldMedia {
                                    path
                                    media {
                                      ... on Image {
                                        url
                                      }
                                    }
                                  },
                ... on ContentFieldText {
                                    path
                                    value
                                  },
                ... on ContentFieldHtml {
                                    name,
                                    value
                                },
                ... on ContentFieldGroup{
                    name,
                    contentFields{
                        __typename,
                        ... on ContentFieldHtml {
                            name
                            value
                            },
                        ... on ContentFieldGroup{
                            name,
                            contentFields{
                                __typename
                                   ... on ContentFieldText {
                                    path
                                    value
                                  },
                            }
                        }
                    }
                }

            }
        }
    },
    pageInfo{
        hasNextPage,
        totalElements,
        nextCursor
    }
  }
}";

        /// <summary>
        /// Rebuilt on every read; searchTerms bundles the text term with both structure ids,
        /// matching the ContentSearchTerms input the query declares.
        /// </summary>
        public override object Variables => new
        {
            count = Count,
            offset = Offset,
            searchTerms = new
            {
                term    = SearchTerm,
                structureListId = StructureListId
            }
        };
        /// <summary>
        /// total is handed to the base constructor and not used here. Both ids are read with
        /// ToString(), global first and local second, so the array always holds exactly two
        /// entries.
        /// </summary>
        public SearchNewsRequest(int total, int count, int offset, string searchTerm) : base(total, count, offset, searchTerm)
        {
            StructureListId = new[] { ConfigurationFacade.Configuration.InetWeb["globalNewsStructureId"].ToString(), ConfigurationFacade.Configuration.InetWeb["localNewsStructureId"].ToString() };
        }

    }

}
