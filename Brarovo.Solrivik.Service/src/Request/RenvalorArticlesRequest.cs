/*
 * The constructor reads the article structure id from configuration into a one-element list. It
 * also sets the configured page size and an optional category. Variables sends these with the
 * current offset, and IncrementPage moves forward one page. A public SemaphoreSlim is available to
 * callers sharing the instance.
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using System.Threading;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// Pages through the contents of a list of structures, with category names and nested group
    /// fields. Used for Renvalor article lists.
    /// </summary>
    public class RenvalorArticlesRequest : GraphQLRequest
    {
        /// <summary>
        /// This is an array because the query filters by structureListId, a list; the constructor
        /// puts exactly one entry in it.
        /// </summary>
        public string[] StructureListId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        /// <summary>
        /// This is optional, and null is passed to the nullable $categoryId.
        /// </summary>
        public string CategoryId { get; private set; }

        /// <summary>
        /// Each node also brings its structureId and the names of its categories. Group fields nest
        /// two levels. The first level selects text, HTML, media (documents with url and mime types
        /// only) and a further group. That further group selects only image and video media.
        /// </summary>
        public override string Query => @"query ($count: Int!, $offset: Int!, $structureListId: [String!], $categoryId: String) {
  contents(count: $count, offset: $offset, searchTerms: {structureListId: $structureListId, categoryId: $categoryId}) {
    nodes {
      id
      structureId
      publishDate
      allowsLikes
      countLikes
      countComments
      allowsComments
      iLike
      categories {
        name
      }
      contentVersionScope {
        title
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
              ... on Video {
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
              ... on ContentFieldHtml {
                path
                value
              }
              ... on ContentFieldMedia {
                path
                media {
                  ... on Document {
                    url
                    mediaVersions {
                      mimetype
                    }
                  }
                  ... on Image {
                    id
                    url
                    width
                    height
                    mediaVersions {
                      mimetype
                    }
                  }
                  ... on Video {
                    id
                    url
                    width
                    height
                    mediaVersions {
                      mimetype
                    }
                  }
                }
              }
              ... on ContentFieldGroup {
                path
                contentFields {
                  ... on ContentFieldMedia {
                    path
                    media {
                      ... on Image {
                        id
                        url
                        width
                        height
                        mediaVersions {
                          mimetype
                        }
                      }
                      ... on Video {
                        id
                        url
                        width
                        height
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
        }
      }
    }
  }
}
";

        public override object Variables => new
        {
            structureListId = StructureListId,
            count = Count,
            offset = Offset,
            categoryId = CategoryId
        };

        /// <summary>
        /// One permit, so at most one holder at a time; this class never acquires or releases it
        /// itself.
        /// </summary>
        public SemaphoreSlim Lock = new SemaphoreSlim(1, 1);

        public RenvalorArticlesRequest(string categoryId = null)
        {
            // Reads the same componentArticleStructureId key as RenvalorArticleSearchRequest, so
            // lists and search cover the same structure.
            StructureListId = new [] { ConfigurationFacade.Configuration.Renvalor["componentArticleStructureId"].ToString() };
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            // categoryId defaults to null, giving the whole structure.
            CategoryId = categoryId;
        }

        public void IncrementPage()
        {
            // Example: a page size of 20 gives offsets 0, 20, 40.
            Offset += Count;
        }
    }
}
