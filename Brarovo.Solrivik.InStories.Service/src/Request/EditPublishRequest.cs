/*
 * Builds a GraphQL mutation that sends an existing post, by its content id, again as published,
 * with a text body and one already uploaded media item. It returns the saved post with its author,
 * counts, tags and typed content fields. The constructor stores the id, text, media id, language
 * and optional date. Variables then places them in a content input together with the configured
 * structureId and a title made from the stored screen name and the current time. The single media
 * item goes under Path "media", which is the field GetImage and ShowVideo inspect after the post
 * is loaded.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.InStories.Service.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class EditPublishRequest : GraphQLRequest
    {
        public string PublishText { get; set; }
        public string ContentId { get; set; }
        /// <summary>
        /// Sent as the only MediaInfo id of the "media" field, unchanged.
        /// </summary>
        public string MediaId { get; set; }
        public string DefaultLanguage { get; set; }
        /// <summary>
        /// Text form written by the constructor, or null when no date was given.
        /// </summary>
        public string PublishDate { get; set; }

        /// <summary>
        /// Same selection as the gallery edit request: __typename at both levels lets the
        /// converters build the right ContentField and Media subclasses from the result.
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
        /// Rebuilt on each read, so the title's time part changes between reads. The screen name
        /// comes from a blocking wait on secure storage under the "login-data" key. Language and
        /// defaultLanguage both take DefaultLanguage.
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
                            // Body text at index 0, then a MediaField holding one MediaInfo
                            // object, not a list; this is what separates it from the gallery form.
                            Path = "body",
                            Translatable = false,
                            Value = new List<string>{PublishText},
                            InputType = "TEXT"
                        },
                        new MediaField
                        {
                            Path = "media",
                            Translatable = false,

MediaInfo = new MediaInfo
                            {
                                Id = MediaId
                            },
                            InputType = "MEDIA"
                        }
                    }
                }
            }
        };

        /// <summary>
        /// Stores the values as given; only the date is converted.
        /// </summary>
        public EditPublishRequest(string contentId, string publishText, string mediaId, string defaultLanguage, DateTime? publishDate)
        {
            ContentId = contentId;
            PublishText = publishText;
            MediaId = mediaId;
            DefaultLanguage = defaultLanguage;
            // The quoted separators keep the format fixed across cultures: 24-hour time, no
            // offset, and null when publishDate is null.
            PublishDate = publishDate?.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss");
        }
    }
}
