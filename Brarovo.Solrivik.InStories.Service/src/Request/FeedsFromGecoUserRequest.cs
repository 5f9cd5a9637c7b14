/*
 * Pages by cursor through the content written by one author. Count is fixed at construction from
 * GenericUtils.GetPageSize(), After holds the cursor, and the author id goes into searchTerms.
 * Each node carries only its id, publish date, title and media fields, with no author, counts or
 * text values. A caller passes the reply's pageInfo.nextCursor to NextPage to move on, and Reset
 * clears the cursor to start over.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using System.Dynamic;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class FeedsFromGecoUserRequest : GraphQLRequest
    {
        public int Count { get; }

        /// <summary>
        /// Null means the first page; $after is a nullable String in the query, so sending null is
        /// allowed.
        /// </summary>
        public string After { get; private set; }

        public string AuthorId { get; }

        public override string Query => @"query ($count: Int, $after: String, $authorId: String) {
                          contents(count: $count, after: $after, searchTerms: {authorId: $authorId}) {
                            nodes {
                              id
                              publishDate
                              current {
                                title
                                contentFields {
                                __typename
                                ... on IContentField {
                                  path
                                }
                                  __typename          
                                  ... on ContentFieldMedia {
                                    media {
                                      __typename
                                      ... on Image {
                                        id
                                        url
                                        width
                                        height                
                                      }
                                      ... on Video {
                                        id
                                        url
                                        width
                                        height
                                      }
                                    }
                                  }
                                }
                              }
                            }
                            pageInfo {
                              hasNextPage
                              nextCursor
                            }
                          }
                        }
                        ";

        public override object Variables => new
        {
            count = Count.ToString(),
            after = After,
            authorId = AuthorId
        };

        private FeedsFromGecoUserRequest(int count, string authorId)
        {
            Count = count;
            AuthorId = authorId;
        }

        public FeedsFromGecoUserRequest(string authorId) : this(GenericUtils.GetPageSize(), authorId)
        {
        }

        /// <summary>
        /// Resumes paging from a cursor the caller already holds instead of from the first page.
        /// </summary>
        public FeedsFromGecoUserRequest(string authorId, string after) : this(authorId)
        {
            After = after;
        }

        public void Reset()
        {
            After = null;
        }

        /// <summary>
        /// Takes the nextCursor from the previous page's pageInfo. When hasNextPage is false, there
        /// is no further page to ask for.
        /// </summary>
        public void NextPage(string after)
        {
            After = after;
        }
    }
}
