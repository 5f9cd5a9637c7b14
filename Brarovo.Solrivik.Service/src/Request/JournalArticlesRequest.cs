/*
 * Builds a paged GraphQL listing of journal articles from the two configured article structures,
 * optionally limited to one category. Each node returns counters, the user's like and favourite
 * state, category names, and content fields two groups deep. The constructor reads the structure
 * ids and the page size once, and IncrementPage advances the offset. A public SemaphoreSlim is
 * exposed with the request; the class itself never takes it.
 */
using System;
using System.Threading;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class JournalArticlesRequest : GraphQLRequest
    {
        /// <summary>
        /// Holds two entries, the component article structure id first and the article structure id
        /// second. It is sent as $structureListId.
        /// </summary>
        public string[] StructureListId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        /// <summary>
        /// Stays null when no category is given. $categoryId is nullable, so null is a valid value
        /// to send.
        /// </summary>
        public string CategoryId { get; private set; }
        /// <summary>
        /// Top-level media accept Image, Video and Document. The same holds for media inside a
        /// group, where Image and Video also return id, width and height. The innermost group reads
        /// only media, and only Image and Video there; a document or text field at that depth
        /// returns no data.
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
                                    ... on ContentFieldSelector {
                                      path
                                      selectedOptions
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
                        }";

        /// <summary>
        /// Sends all four paging and filter values as they are when Variables is read, so the
        /// values at send time are the ones used.
        /// </summary>
        public override object Variables => new { structureListId = StructureListId, count = Count, offset = Offset, categoryId = CategoryId };

        /// <summary>
        /// A semaphore created with initial and maximum count 1, so only one holder can be inside
        /// at a time until it calls Release. Releasing it when nobody holds it throws, because the
        /// count cannot exceed 1.
        /// </summary>
        public SemaphoreSlim Lock = new SemaphoreSlim(1, 1);

        public JournalArticlesRequest(string categoryId = null)
        {
            // Both keys are read and converted with ToString on each construction, and the order
            // matches the two entries in StructureListId.
            StructureListId = new string[] { ConfigurationFacade.Configuration.Journal["componentArticleStructureId"].ToString(), ConfigurationFacade.Configuration.Journal["articleStructureId"].ToString() };
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            // Because CategoryId is still null at this point, both null and "" become null, and
            // any other value is kept. For example, "" gives null, and "12" gives "12".
            CategoryId = string.IsNullOrEmpty(categoryId) ? CategoryId : categoryId;
        }
        public void IncrementPage()
        {
            // Offset grows by the page size on each call. The instance is changed in place, so
            // concurrent page advances would each add to the same offset.
            Offset += Count;
        }
    }
}
