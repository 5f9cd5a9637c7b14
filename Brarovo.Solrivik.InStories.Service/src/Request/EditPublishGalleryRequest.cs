/*
 * Builds a GraphQL mutation that sends an existing post, by its content id, again as published,
 * with a text body and a gallery of already uploaded media. It asks back the saved post in the
 * shape the Model types read. The constructor fixes the id, text, language, optional date and one
 * MediaInfo per media id. Each read of Variables assembles the content input from these values,
 * the configured structureId, the stored login screen name and the current time. The fields go in
 * order: body text first, then the gallery, whose paths are the ones Content looks up.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.InStories.Service.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class EditPublishGalleryRequest : GraphQLRequest
    {
        public string PublishText { get; set; }
        public string ContentId { get; set; }
        public string DefaultLanguage { get; set; }
        /// <summary>
        /// Kept as the text the constructor writes, or null when no date was given.
        /// </summary>
        public string PublishDate { get; set; }
        /// <summary>
        /// One entry per media id, in the order the caller passed them.
        /// </summary>
        public List<MediaInfo> MediasInfo { get; set; }

        /// <summary>
        /// Requests __typename at both the field and the media level, which the converters need to
        /// choose ContentFieldText or ContentFieldMedia, and Image or Video. Image and Video select
        /// the same id, url and size fields.
        /// </summary>
        public override string Query => @"mutation ($content: ContentInput!) {
                          content(content: $content) {
                             id
                            author {
                              id
                              username
                              firstName
                              middleName
                              lastName
                              photoMedia {
                                id
                                url
                              }
                              isSiteActivated
                              activatedSitesId
                            }
                            publishDate
                            createDate
                            countLikes
                            defaultLanguage
                            countComments
                            notifiedUsers {
                              id
                              username
                              isSiteActivated
                              activatedSitesId
                            }
                            tags {
                              id
                              name
                            }
                            iLike
                            notifiedUsers {
                              id
                              username
                              isSiteActivated
                              activatedSitesId
                            }
                            tags {
                              id
                              name
                            }
                            current {
                              title
                              contentFields {
                                __typename
                                ... on IContentField {
                                  path
                                }
                                ... on ContentFieldText {
                                  value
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
                        }";

        /// <summary>
        /// As an expression-bodied property, this object is rebuilt on every read, so the title's
        /// timestamp reflects the moment of reading. The title joins the stored screen name, a
        /// hyphen and the local time as fourteen digits. Reading the screen name blocks on the
        /// async secure storage call.
        /// </summary>
        public override object Variables => new
        {
            content = new
            {
                id = ContentId,
                publicationDate = PublishDate,
                status = "PUBLISHED",
                structureId = ConfigurationFacade.Configuration.InStories["structureId"].ToString(),
                defaultLanguage = DefaultLanguage,
                translatable = true,
                reindex = true,
                version = new Version
                {
                    Title = SecureStorageServiceUtil.GetDataAsync("login-data").Result.ScreenName + "-" + DateTime.Now.ToString("yyyyMMddhhmmss"),
                    Language = DefaultLanguage,

                    ContentFields = new List<Field>
                    {
                        new TextField
                        {
                            // The body text goes at index 0 and the gallery field at index 1;
                            // after the save, GetGallery finds the field whose Path is "gallery".
                            Path = "body",
                            Translatable = false,
                            Value = new List<string>{PublishText},
                            InputType = "TEXT"
                        },
                        new MediasField
                        {
                            Path = "gallery",
                            Translatable = false,

MediaInfo = MediasInfo,
                            InputType = "MEDIA"
                        }
                    }
                }
            }
        };

        /// <summary>
        /// mediaIds must not be null, since the loop enumerates it; an empty list gives a gallery
        /// input with no entries.
        /// </summary>
        public EditPublishGalleryRequest(string contentId, string publishText, List<string> mediaIds, string defaultLanguage, DateTime? publishDate)
        {
            ContentId = contentId;
            PublishText = publishText;
            DefaultLanguage = defaultLanguage;
            // The quoted separators keep the output the same in every culture, giving
            // year-month-day, a literal T, and 24-hour time with no offset. A null date leaves
            // PublishDate null.
            PublishDate = publishDate?.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");
            MediasInfo = new List<MediaInfo>();
            foreach (var i in mediaIds)
            {
                MediasInfo.Add(new MediaInfo { Id = i });
            }
        }
    }
}
