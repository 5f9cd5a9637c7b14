/*
 * Builds the GraphQL mutation that republishes an existing observation, sending the whole content
 * again rather than only the changed fields. Compared with the create request, it adds the content
 * id, an optional publish date, and a default language used both for the content and for its
 * version. The constructor turns the nullable publish date into fixed text once. Variables then
 * reads the stored values on each access to build the content object. The text and media fields
 * follow the same order and placeholder path as the create request, and the selection set is the
 * same.
 */
using Brarovo.Solrivik.BoostTheChange.Service.Model;
using Brarovo.Solrivik.Comun.Model;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Version = Brarovo.Solrivik.BoostTheChange.Service.Model.Version;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    /// <summary>
    /// Updates an existing observation by sending the full content again: id, publish date,
    /// categories, tags, description and image field.
    /// </summary>
    public class EditObservationRequest : GraphQLRequest
    {
        /// <summary>
        /// The description's only value, never null after construction.
        /// </summary>
        public String PublishText { get; set; }

        public Boolean IsVideoLibrary { get; set; }

        public List<MediaInfo> MediasInfo { get; set; }

        /// <summary>
        /// Sent as structureId alongside the content id.
        /// </summary>
        public String StructureId { get; set; }

        public List<String> Categories { get; set; }

        public List<String> Tags { get; set; }

        /// <summary>
        /// Used only as the prefix of the version title.
        /// </summary>
        public String ScreenName { get; set; }

        /// <summary>
        /// Sent as the content's id, the one value that ties this request to an existing content.
        /// The constructor stores it without checks.
        /// </summary>
        public String ContentId { get; set; }

        /// <summary>
        /// Fills both the content's defaultLanguage and the version's language, so a null here
        /// sends null for both.
        /// </summary>
        public String DefaultLanguage { get; set; }

        /// <summary>
        /// Holds text already formatted by the constructor, or null when no date was given.
        /// Variables passes it on without parsing it.
        /// </summary>
        public String PublishDate { get; set; }

        public override String Query
        {

            get
            {
                // Same selection as the create mutation: the updated content with its author, tags
                // and fields, where __typename tells text fields from media fields.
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
                // Built anew on each read, so the title timestamp is taken at read time. For
                // example, ScreenName "obs" at 09:07:09 on 5 March 2021 gives
                // "obs-20210305090709". Unlike the create request, id and publishDate come first
                // in the content object. Status is still always "PUBLISHED", and Categories and
                // Tags are sent as the same list objects that were stored.
                return new
                {
                    content = new
                    {
                        id = ContentId,
                        publishDate = PublishDate,
                        defaultLanguage = DefaultLanguage,
                        status = "PUBLISHED",
                        structureId = StructureId,
                        categoriesId = Categories,
                        tags = Tags,
                        version = new Version
                        {
                            Title = ScreenName + "-" + DateTime.Now.ToString("yyyyMMddhhmmss"),
                            Language = DefaultLanguage,
                            ContentFields = new List<Field>()
                            {
                                new TextField
                                {
                                    // The media field must stay second, because the placeholder
                                    // path below points at contentFields.1.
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
        /// publishDate is optional; the other arguments are stored as given, apart from a null
        /// text, which becomes an empty string.
        /// </summary>
        public EditObservationRequest(String structureId, String publishText, List<String> categories, List<String> tags, String screenName, String contentId, String defaultLanguage, DateTime? publishDate) : base()
        {
            // Structure, categories, tags and screen name are stored as given, without checks.
            this.StructureId = structureId;
            this.PublishText = publishText != null ? publishText : String.Empty;
            this.Categories = categories;
            this.Tags = tags;
            this.ScreenName = screenName;
            // MediasInfo uses slot 1 in its path, but Variables does not read it.
            MediasInfo = new List<MediaInfo>()
            {
                new MediaInfo{Id = "variables.content.version.contentFields.1.mediaInfo."+ 1 + ".id" }
            };
            // Stored after MediasInfo. The order here has no effect because every assignment is
            // independent.
            this.ContentId = contentId;
            this.DefaultLanguage = defaultLanguage;

            // Formats the date without a time zone or fraction. Example: 5 March 2021 at 14:07:09
            // gives "2021-03-05T14:07:09".
            this.PublishDate = publishDate.HasValue ? publishDate.Value.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss") : null;
        }

        #endregion

    }
}
