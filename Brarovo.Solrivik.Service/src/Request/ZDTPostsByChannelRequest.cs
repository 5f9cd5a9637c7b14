/*
 * Builds a paged GraphQL contents request for posts from both the standard and the commercial post
 * structures, optionally restricted to one author. The structure ids are read from the ZDT
 * configuration section in the constructor, and Variables passes them with the author id and
 * paging values each time it is read. Count is fixed at 20 and IncrementPage moves Offset by one
 * page, so a single instance can be reused to walk through the results.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;


namespace Brarovo.Solrivik.Service.Request
{
    public class ZDTPostsByChannelRequest : GraphQLRequest
    {
        /// <summary>
        /// Two entries, post then commercial post, both set only by the constructor.
        /// </summary>
        public string[] StructureListId { get; private set; }
        public int Count { get; private set; }
        /// <summary>
        /// Nodes to skip; 0 at start, then 20, 40 and so on after each IncrementPage.
        /// </summary>
        public int Offset { get; private set; }
        /// <summary>
        /// May be null, which the nullable $authorId: String in the query allows; set once in the
        /// constructor.
        /// </summary>
        public string AuthorId { get; }

        /// <summary>
        /// count and offset are required Int! here, unlike the advanced search requests, and
        /// searchTerms is built inline from the structure list and author id. Each node brings its
        /// author, counts, flags, tags, only its first comment with notified users, and the title
        /// with text, HTML, media and grouped text fields.
        /// </summary>
        public override string Query => @"query ($count: Int!, $offset: Int!, $structureListId: [String!], $authorId: String) {
                          contents(count: $count, offset: $offset, searchTerms: {structureListId: $structureListId, authorId: $authorId}) {
                            nodes {
                              id
                              structureId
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
                              iFavourite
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
                                  ... on ContentFieldHtml {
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
                                        mediaVersions {
                                          mimetype
                                        }
                                      }
                                      ... on Video {
                                        url
                                        id
                                        width
                                        height
                                        mediaVersions {
                                          mimetype
                                        }
                                      }
                                      ... on Document {
                                        id
                                        path
                                        url
                                        mediaVersions {
                                          mimetype
                                        }
                                      }
                                    }
                                  }
                                  ... on ContentFieldGroup {
                                    path
                                    contentFields {
                                      ... on ContentFieldText {
                                        path
                                        value
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";

        /// <summary>
        /// Member names match the query's $ variables; the object is rebuilt on each read so a new
        /// Offset is picked up.
        /// </summary>
        public override object Variables => new
        {
            count = Count,
            offset = Offset,
            structureListId = StructureListId,
            authorId = AuthorId,
        };

        /// <summary>
        /// Both structure ids are always requested, so standard and commercial posts come back
        /// together; Count and Offset start at 20 and 0.
        /// </summary>
        public ZDTPostsByChannelRequest(string authorId = null)
        {
            AuthorId = authorId;

            StructureListId = new[]
            {
                ConfigurationFacade.Configuration.ZDT["postStructureId"].ToString(),
                ConfigurationFacade.Configuration.ZDT["postCommercialStructureId"].ToString()
            };

            Count = 20;
            Offset = 0;
        }

        /// <summary>
        /// Adds one page to Offset; with Count 20, three calls give 20, 40, 60. The caller decides
        /// when to stop.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }

    }
}
