/*
 * Pages through post content items of the ZDT post structure, optionally limited to one author.
 * Each node brings its author with photo, its dates, like and comment counts, the caller's like
 * flag and its tags. It also brings the first comment with that comment's author, tags and
 * notified users, and the title and fields, including images and videos with their size. The
 * constructor sets up the first page with the configured page size, and IncrementPage steps Offset
 * by Count for each later page.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZDTPostsRequest : GraphQLRequest
    {
        /// <summary>
        /// $authorId is declared as a nullable String, unlike the other variables, so a null
        /// AuthorId is accepted. For each post, comments(count: 1, offset: 0) returns at most one
        /// comment. __typename on fields and media lets the reader tell ContentFieldText from
        /// ContentFieldMedia, and Image from Video.
        /// </summary>
        private const string query = @"query ($count: Int!, $offset: Int!, $structureId: String!, $authorId: String) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId, authorId: $authorId}) {
                            nodes {
                              id
                              author {
                                id
                                username
                                firstName
                                photoMedia {
                                  id
                                  url
                                }
                              }
                              defaultLanguage
                              publishDate
                              createDate
                              countLikes
                              countComments
                              iLike
                              allowsLikes
                              allowsComments
                              tags {
                                id
                                name
                              }
                              comments(count: 1, offset: 0) {
                                value
                                author {
                                  username
                                }
                                tags {
                                  id
                                  name
                                }
                                notifiedUsers {
                                  id
                                  username
                                  isSiteActivated
                                  activatedSitesId
                                }
                              }
                              contentVersionScope {
                                title
                                contentFields {
                                  __typename
                                  ... on IContentField {
                                    path
                                  }
                                  ... on ContentFieldText {
                                    value
                                    path
                                  }
                                  ... on ContentFieldMedia {
                                    path
                                    media {
                                      __typename
                                      ... on Image {
                                        url
                                        id
                                        width
                                        height
                                      }
                                      ... on Video {
                                        url
                                        id
                                        width
                                        height
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";

        public string StructureId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        /// <summary>
        /// AuthorId has no setter, so one request is tied to one author, or to none, for its whole
        /// life.
        /// </summary>
        public string AuthorId { get; }

        public override string Query => query;        

        public override object Variables => new {
            structureId = StructureId,
            count = Count,
            offset = Offset,
            authorId = AuthorId
        };

        public ZDTPostsRequest(string authorId = null) 
        {
            AuthorId = authorId;
            
            // The structure id is read from the ZDT section under postStructureId, and Count uses
            // the shared page size from GenericUtils.
            StructureId = ConfigurationFacade.Configuration.ZDT["postStructureId"].ToString();
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }

        public void IncrementPage()
        {
            // Offsets grow by Count: with a page size of 10, successive calls give 10, 20, 30, and
            // no method steps back.
            Offset += Count;
        }

    }
}
