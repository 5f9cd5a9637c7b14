/*
 * Builds a paged query for contents from three article structures, optionally filtered by
 * category. The structure ids come from configuration at construction, the page size from
 * GenericUtils.GetPageSize, and the offset starts at 0. IncrementPage moves forward a page, and no
 * member moves back. A one-slot semaphore is exposed so that callers sharing an instance can take
 * turns with it.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Utils;
using System.Threading;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZHArticlesRequest : GraphQLRequest
    {
        public string[] StructureListId { get; private set; }
        public int Count { get; private set; } 
        public int Offset { get; private set; } 
        public string CategoryId { get; private set; } 
        /// <summary>
        /// structureListId is a list of strings and categoryId is nullable, so a null CategoryId is
        /// accepted. Top-level fields are text and media holding images or videos. Groups hold
        /// text, HTML and media (documents, images, videos), plus one more level of groups whose
        /// media are images or videos. No __typename is requested, so a media item's kind shows
        /// only through which fields it carries.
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
      iFavourite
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

        public override object Variables { 
            get {
                return new
                {
                    structureListId = StructureListId,
                    count = Count,
                    offset = Offset,
                    categoryId = CategoryId
                };
            }
        }

        /// <summary>
        /// The semaphore holds one slot, so at most one caller is between Wait and Release at a
        /// time. Nothing in this class takes it, so any exclusion depends on callers acquiring it
        /// around their use of the request.
        /// </summary>
        public SemaphoreSlim Lock = new SemaphoreSlim(1, 1);

        public ZHArticlesRequest(string categoryId = null)
        {
            // The order is component, new, then plain article structure ids. Each is read from the
            // ZH configuration section once, so later configuration changes do not reach this
            // instance.
            StructureListId = new[]
            {
                ConfigurationFacade.Configuration.ZH["componentArticleStructureId"].ToString(),
                ConfigurationFacade.Configuration.ZH["newArticleStructureId"].ToString(),
                ConfigurationFacade.Configuration.ZH["articleStructureId"].ToString()
            };
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            CategoryId = categoryId;
        }

        public void IncrementPage()
        {
            // Say the page size is 12: the offsets then go 0, 12, 24.
            Offset = Offset + Count;
        }
    }
}
