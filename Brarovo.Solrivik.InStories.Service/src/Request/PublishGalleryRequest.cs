/*
 * Builds a GraphQL mutation that creates a new post with a text body and a gallery of numMedias
 * media entries. It asks back the saved post, including each image's mimetype. No content id,
 * default language or date field is sent. The version language is LocalizeService's locale with
 * hyphens turned into underscores, e.g. "es-ES" becomes "es_ES". Each MediaInfo Id holds a dotted
 * path naming its own slot in these variables.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.InStories.Service.Utils;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.InStories.Service.Request
{
  public class PublishGalleryRequest : GraphQLRequest
  {
    public string PublishText { get; set; }
    public List<MediaInfo> MediasInfo { get; set; }

    /// <summary>
    /// Unlike the edit requests, Image also selects mediaVersions with mimetype, which fills
    /// Media.MediaVersions. __typename at both levels lets the converters choose the subclasses.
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
    /// Rebuilt on each read, so the locale is read again and the title's timestamp is taken anew.
    /// The title is the stored screen name, a hyphen and fourteen time digits. The text field sits
    /// at index 0 and the gallery at index 1, the index the MediasInfo paths name.
    /// </summary>
    public override object Variables => new
    {
      content = new
      {
        publicationDate = LocalizeService.GetLocale().Replace("-", "_"),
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
                            // Body first, so the gallery is at index 1, which is the
                            // "contentFields.1" part of each MediaInfo Id path.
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
    /// A null text becomes empty. A numMedias of zero or less adds no entries. For numMedias = 2,
    /// the Ids end in "mediaInfo.0.id" and "mediaInfo.1.id".
    /// </summary>
    public PublishGalleryRequest(string publishText, int numMedias)
    {
      PublishText = publishText == null ? string.Empty : publishText;
      MediasInfo = new List<MediaInfo>();
      for (int c = 0; c < numMedias; c++)
      {
        // Each index c gives the path to the c-th MediaInfo id under contentFields entry 1.
        MediasInfo.Add(new MediaInfo { Id = "variables.content.version.contentFields.1.mediaInfo." + c + ".id" });
      }
    }
  }
}
