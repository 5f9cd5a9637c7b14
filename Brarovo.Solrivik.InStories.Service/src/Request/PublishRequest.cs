/*
 * Builds a GraphQL mutation that creates a new post with a text body and one media item under Path
 * "media", and asks back the saved post, including each image's mimetype. No content id or default
 * language is sent. The locale from LocalizeService, with hyphens made underscores, supplies the
 * language. The constructor takes only the text; the media entry's Id is a fixed dotted path into
 * these variables.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.InStories.Service.Utils;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.InStories.Service.Request
{
	public class PublishRequest : GraphQLRequest
	{
        public string PublishText { get; set; }

        /// <summary>
        /// Same selection as the gallery publish request, so the returned Feed deserializes the
        /// same way, with mediaVersions mimetype on images.
        /// </summary>
        public override string Query => @"mutation($content:ContentInput!) {
                          content(content:$content) {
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
                                      mediaVersions {
                                        mimetype
                                      }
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
        /// Rebuilt on each read: the locale is fetched again, and the title is made from the stored
        /// screen name and the current time as fourteen digits.
        /// </summary>
        public override object Variables => new
        {
            content = new
            {
                publicationDate = LocalizeService.GetLocale().Replace("-","_"),
                status = "PUBLISHED",
                structureId = ConfigurationFacade.Configuration.InStories["structureId"].ToString(),
                translatable = true,
                reindex = true,
                version = new Version
                {
                    Title = SecureStorageServiceUtil.GetDataAsync("login-data").Result.ScreenName + "-" + DateTime.Now.ToString("yyyyMMddhhmmss"),
                    Language = LocalizeService.GetLocale().Replace("-", "_"),

                    ContentFields = new List<Field>
                    {
                        new TextField
                        {
                            // Text at index 0 and the media field at index 1. The fixed Id of the
                            // media field is the path "contentFields.1.mediaInfo.0.id", whose
                            // index 1 names this second entry.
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
                                Id = "variables.content.version.contentFields.1.mediaInfo.0.id"
                            },
                            InputType = "MEDIA"
                        }
                    }
                }
            }
        };

        /// <summary>
        /// Only the text varies between instances; a null text is sent as an empty string.
        /// </summary>
        public PublishRequest(string publishText)
		{
            PublishText = publishText == null ? string.Empty : publishText;
		}
	}
}
