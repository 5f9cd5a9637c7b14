/*
 * Builds the GraphQL mutation that creates a published observation and asks for the created
 * content in the shape the client reads back. The constructor stores the structure, text,
 * language, categories, tags and screen name. Each time Variables is read, it wraps those values
 * into one content object whose version holds a text field and a media field. The media field
 * carries a path string rather than a real media id, and that path depends on the media field
 * keeping index 1 in ContentFields. Query and Variables override members of GraphQLRequest, and
 * together they are what this class adds to a request.
 */
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Model;
using System;
using System.Collections.Generic;
using Version = Brarovo.Solrivik.BoostTheChange.Service.Model.Version;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    /// <summary>
    /// Publishes a new observation as a text description and one image field, tagged and
    /// categorised, in the given structure and language.
    /// </summary>
    public class CreateObservationRequest : GraphQLRequest
    {
        /// <summary>
        /// Stored as the single value of the description text field, and never null after
        /// construction.
        /// </summary>
        public String PublishText { get; set; }

        public Boolean IsVideoLibrary { get; set; }

        public List<MediaInfo> MediasInfo { get; set; }

        /// <summary>
        /// Sent as structureId, which chooses the structure the new content follows.
        /// </summary>
        public String StructureId { get; set; }

        /// <summary>
        /// Passed through unchanged as categoriesId, including when it is null.
        /// </summary>
        public List<String> Categories { get; set; }

        /// <summary>
        /// Passed through unchanged as tags, including when it is null.
        /// </summary>
        public List<String> Tags { get; set; }

        /// <summary>
        /// Used only as the prefix of the version title.
        /// </summary>
        public String ScreenName { get; set; }

        /// <summary>
        /// Used twice: as the content's defaultLanguage and as the version's language.
        /// </summary>
        public String Language { get; set; }

        public override String Query
        {

            get
            {
                // The selection asks for __typename on each content field so a reader can tell
                // text fields from media fields. The inline fragments then pick value for text
                // fields, and url, id, width and height for image or video media.
                return
                    @"mutation($content:ContentInput!) {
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
                            categoriesId 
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

        public override Object Variables
        {

            get
            {
                // A new object is built on every read, so the version title carries the time of
                // that read. For example, ScreenName "obs" read on 5 March 2021 at 09:07:09 gives
                // "obs-20210305090709". The media id placeholder reads as a path: variables, then
                // content, version, contentFields entry 1 (the MediaField), mediaInfo entry 0, and
                // id. Status is always "PUBLISHED", and no content id is sent.
                return new
                {
                    content = new
                    {
                        defaultLanguage = Language,

                        status = "PUBLISHED",
                        structureId = StructureId,
                        categoriesId = Categories,
                        tags = Tags,
                        version = new Version
                        {
                            Title = ScreenName + "-" + DateTime.Now.ToString("yyyyMMddhhmmss"),
                            Language = Language,
                            ContentFields = new List<Field>()
                            {
                                new TextField
                                {
                                    // Field order matters: the media field must stay at index 1 of
                                    // ContentFields, because its id placeholder points at
                                    // contentFields.1.
                                    Path = "description",
                                    Translatable= false,
                                    Value = new List<String>(){ PublishText },
                                    InputType = "TEXT",
                                }, 
                                new MediaField
                                {
                                    Path = "image",
                                    Translatable = false,
                                    MediaInfo =  new MediaInfo{ Id = "variables.content.version.contentFields.1.mediaInfo.0.id" }, 
                                    InputType = "MEDIA",
                                }
                            },

                        }
                    },
                };
            }


        }

        #region Constructor

        /// <summary>
        /// Arguments are stored as given, apart from publishText. None of them is checked for null
        /// or empty.
        /// </summary>
        public CreateObservationRequest(String structureId, String publishText, String language, List<String> categories, List<String> tags, String screenName) : base()
        {
            this.StructureId = structureId;
            // A null text becomes an empty string, so the description field always holds one
            // value.
            this.PublishText = publishText != null ? publishText : String.Empty;
            // The lists are kept by reference, so changing them after construction changes what
            // Variables sends.
            this.Categories = categories;
            this.Tags = tags;
            this.ScreenName = screenName;
            this.Language = language;
            // MediasInfo is built here with slot 1 in its path, but Variables does not read it.
            MediasInfo = new List<MediaInfo>()
            {
                new MediaInfo{Id = "variables.content.version.contentFields.1.mediaInfo."+ 1 + ".id" }
            };
        }

        #endregion

    }
}
