/*
 * Builds the GraphQL mutation and its variables for creating a new published content item whose
 * gallery points at files sent with the request. The constructor fills the properties and adds one
 * placeholder MediaInfo per expected file. Each placeholder id is the JSON path of that same id
 * within the variables. The Variables getter puts MediasInfo in the second content field, which is
 * where those paths point. No id or publishDate is sent, and the selection matches the edit
 * request's.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// Creates new published content with no id. The media ids are placeholders that refer to
    /// uploaded files at their position in the request.
    /// </summary>
    public class PublishContentRequest : GraphQLRequest
    {
        public String PublishText { get; set; }
        public Boolean IsVideoLibrary { get; set; }
        /// <summary>
        /// Holds path placeholders rather than media ids. Their number equals the numMedias given
        /// to the constructor, or zero when that value is zero or less.
        /// </summary>
        public List<MediaInfo> MediasInfo { get; set; }
        public String StructureId { get; set; }
        public String Language { get; set; }

        #region implemented abstract members of GraphQLRequest

        public override string Query
        {
            get
            {
                // The selection returns the created item, including its new id, its author, counts
                // and tags, and the version fields with any image or video url and size.
                return @"mutation($content:ContentInput!) {
                          content(content:$content) {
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
                        }";
            }
        }

        public override object Variables
        {
            get
            {
                // Rebuilt on every read, and each read blocks on the stored login data. The title
                // is the screen name, a hyphen and the local time as yyyyMMddhhmmss, with hh as
                // the 12-hour hour. Comments and likes are always enabled, and the state is the
                // name of PUBLISHED.
                return new
                {
                    content = new
                    {
                        allowsComments = true,
                        allowsLikes = true,
                        defaultLanguage = this.Language,
                        state = ContentState.PUBLISHED.ToString(),
                        structureId = this.StructureId,
                        version = new Model.ContentGraphQL.Version
                        {
                            Title = SecureStorageServiceUtil.GetDataAsync("login-data").Result.ScreenName + "-" + DateTime.Now.ToString("yyyyMMddhhmmss"),
                            Language = this.Language,
                            ContentFields = new List<Field>()
                            {
                                new TextField
                                {
                                    // The body is always a one-element list. As set by the
                                    // constructor its value is never null, so an empty post still
                                    // sends one empty string.
                                    Path = "body",
                                    Translatable = false,
                                    Value = new List<string>
                                    {
                                        this.PublishText
                                    },
                                    InputType = InputType.TEXT.ToString()
                                },
                                new MediasField
                                {
                                    Path = "gallery",
                                    Translatable = false,
                                    MediaInfo = this.MediasInfo,
                                    InputType = InputType.MEDIA.ToString()
                                },
                                new CheckBoxField()
                                {
                                    Path = "is_video_library",
                                    Translatable = false,
                                    Value = new List<Boolean>()
                                    {
                                        this.IsVideoLibrary
                                    },
                                    InputType = InputType.TEXT.ToString()
                                }
                            }
                        }
                    }
                };
            }
        }

        #endregion

        /// <summary>
        /// numMedias sets how many gallery entries are sent. language serves as both the item's
        /// default language and the version language. isVideoLibrary defaults to false.
        /// </summary>
        public PublishContentRequest(string structureId, String publishText, int numMedias, string language, Boolean isVideoLibrary = false)
            : base()
        {
            this.StructureId = structureId;
            // A null text becomes an empty string, so the body list never contains null.
            this.PublishText = publishText == null ? String.Empty : publishText;
            this.IsVideoLibrary = isVideoLibrary;
            this.Language = language;
            // The list is created before the loop, so a non-positive count sends an empty gallery
            // list rather than null.
            this.MediasInfo = new List<MediaInfo>();

            // Each placeholder is the JSON path of its own id inside the variables. For example,
            // with numMedias = 2 the ids are
            // "variables.content.version.contentFields.1.mediaInfo.0.id" and "...1.id". The index
            // 1 relies on the gallery being the second field, so reordering ContentFields breaks
            // the mapping. A count of zero or less adds no media.
            for (int i = 0; i < numMedias; i++)
            {
                // Only Id is set on each entry, and position i in the list matches the i inside
                // its own path.
                this.MediasInfo.Add(new MediaInfo()
                {
                    Id = "variables.content.version.contentFields.1.mediaInfo." + i + ".id"
                });
            }
        }
    }
}
