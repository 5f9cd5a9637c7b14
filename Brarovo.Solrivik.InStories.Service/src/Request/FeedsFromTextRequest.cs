/*
 * Pages by cursor through content tagged with the given tag ids. The public constructor wraps one
 * tag id in a list. TagIds keeps a public setter, so the list can be replaced before a request,
 * and Variables reads it on each call. Paging works as in the author feed: Count is fixed from
 * GenericUtils.GetPageSize(), NextPage sets After from the last pageInfo.nextCursor, and Reset
 * clears it. Each node returns author, tags and media fields, but no text field values.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using System.Collections.Generic;
using System.Dynamic;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class FeedsFromTextRequest : GraphQLRequest
    {
        public int Count { get; }

        public string After { get; private set; }

        /// <summary>
        /// The query types this as [String!], so a list holding null, as from a null tagId, breaks
        /// the non-null rule for list elements.
        /// </summary>
        public List<string> TagIds { get; set; }

        public override string Query =>

            @"query ($count: Int, $after: String, $tagIds: [String!]) {
                          contents(count: $count, after: $after, searchTerms: {tagIds: $tagIds}) {
                            nodes {
                              id
                              author {
                                  id
                                  username
                                  firstName
                                  middleName
                                  lastName
                                  photoMedia
                                  {
                                    id
                                    url
                                  }
                                  followingState
                              }
                              tags {
                                  id
                                  name
                                  isFollowed
                              }
                              current {
                                title
                                contentFields {
                                  __typename
                                  ... on IContentField {
                                    path
                                  }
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
                        }";

        public override object Variables => new
                {
                    count = Count.ToString(),
                    after = After,
                    tagIds = TagIds
                };

        /// <summary>
        /// Only sets the page size; TagIds stays null until the public constructor or a caller
        /// fills it.
        /// </summary>
        private FeedsFromTextRequest(int count)
        {
            Count = count;
        }

        public FeedsFromTextRequest(string tagId) : this(GenericUtils.GetPageSize())
        {
            TagIds = new List<string> { tagId };
        }

        /// <summary>
        /// Clearing the cursor makes the next request start from the first page while keeping the
        /// same tags.
        /// </summary>
        public void Reset()
        {
            After = null;
        }

        /// <summary>
        /// After is replaced, not stacked, so the request always asks for the page that follows
        /// this one cursor.
        /// </summary>
        public void NextPage(string after)
        {
            After = after;
        }
    }
}
