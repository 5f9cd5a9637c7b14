/*
 * Builds the GraphQL mutation and its variables for saving a new published version of an existing
 * content item. The constructor copies its arguments into public properties, formats the publish
 * date and wraps each media id in a MediaInfo. The Variables getter reads those properties only
 * when it is accessed, so any change made after construction alters what is sent. Query and
 * Variables are joined by the $content name, which matches the content key of the variables
 * object.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Utils;


namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// Overwrites an existing content item identified by ContentId. It resends the body, the
    /// gallery and the video-library flag as a new published version.
    /// </summary>
    public class EditContentRequest : GraphQLRequest
    {
        public String PublishText { get; set; }
        public Boolean IsVideoLibrary { get; set; }
        /// <summary>
        /// Holds real media ids copied from the constructor, unlike the path placeholders built
        /// when publishing new content.
        /// </summary>
        public List<MediaInfo> MediasInfo { get; set; }
        public String ContentId { get; set; }
        public String DefaultLanguage { get; set; }
        public string PublishDate { get; set; }
        public string StructureId { get; set; }

        public override string Query
        {
            get
            {
                // The selection asks for the saved item back: its author, counts, tags, and the
                // version title and fields. Text fields return their value, and media fields
                // return the image or video with url, id and size. The __typename entries tell
                // field kinds and media kinds apart.
                return @"mutation ($content: ContentInput!) {
                          content(content: $content) {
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
                // A new object is built on every read, and every read blocks on the stored login
                // data to build the title. The title is the screen name, a hyphen and the local
                // time as yyyyMMddhhmmss, where hh is the 12-hour hour, so 14:07:09 ends the title
                // in 020709. allowsComments and allowsLikes are sent as true whatever the item had
                // before.
                return new
                {
                    content = new
                    {
                        allowsComments = true,
                        allowsLikes = true,
                        id = this.ContentId,
                        publishDate = this.PublishDate,
                        state = ContentState.PUBLISHED.ToString(),
                        structureId = this.StructureId,
                        defaultLanguage = this.DefaultLanguage,
                        version = new Model.ContentGraphQL.Version
                        {
                            Title = SecureStorageServiceUtil.GetDataAsync("login-data").Result.ScreenName + "-" + DateTime.Now.ToString("yyyyMMddhhmmss"),
                            Language = this.DefaultLanguage,
                            ContentFields = new List<Field>()
                                {
                                    new TextField
                                    {
                                        // The three fields are keyed by the paths body, gallery
                                        // and is_video_library. The gallery takes the MediasInfo
                                        // list itself rather than a copy, so the list's contents
                                        // at read time are what is sent. The checkbox value is a
                                        // one-element list holding IsVideoLibrary.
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


        /// <summary>
        /// Each argument is stored as given except two: the date is formatted, and mediaIds is
        /// copied into new MediaInfo objects. Leaving out isVideoLibrary sends false for the flag.
        /// </summary>
        public EditContentRequest(string structureId, String contentId, String publishText, List<string> mediaIds, string defaultLanguage, DateTime? publishDate, Boolean isVideoLibrary = false)
            : base()
        {
            this.StructureId = structureId;
            this.ContentId = contentId;
            // PublishText is passed through unchanged. A null value is sent as a null body entry,
            // unlike PublishContentRequest, which substitutes an empty string.
            this.PublishText = publishText;
            // DefaultLanguage is sent twice, once as the item's default language and once as the
            // language of the new version.
            this.DefaultLanguage = defaultLanguage;
            // The date is formatted without any offset or zone, for example 2024-03-05T14:07:09. A
            // null date sends publishDate as null.
            this.PublishDate = publishDate.HasValue ? publishDate.Value.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss") : null;
            this.IsVideoLibrary = isVideoLibrary;

            // A new list is created here, so MediasInfo never shares the caller's mediaIds list.
            this.MediasInfo = new List<MediaInfo>();
            // A null mediaIds throws here. An empty list sends an empty gallery, which removes any
            // existing media.
            foreach (var mediaId in mediaIds)
            {
                // Only Id is set on each entry, and the entries are sent in the same order as
                // mediaIds.
                this.MediasInfo.Add(new MediaInfo()
                {
                    Id = mediaId
                });
            }
        }
    }
}
