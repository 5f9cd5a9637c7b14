/*
 * Builds the query for one content item by id, returning its publish date and the current
 * version's title and content fields. Text fields yield path and value, media fields yield an
 * image with its stored versions or a video with its URL, and group fields nest text fields or
 * further groups down to two levels. The id is the only input, set by the constructor and sent as
 * contentId.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class OnBoardingDetailRequest : GraphQLRequest
    {
        #region Properties
        public string ContentId { get; set; }

        /// <summary>
        /// The field selection is the same as each node in OnBoardingRequest, so both results share
        /// one shape. Group nesting stops at a second ContentFieldGroup whose children select only
        /// text, so media inside a group and anything below the second group level are not
        /// selected.
        /// </summary>
        public override string Query => @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            publishDate
                            current {
                              id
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
                                      id
                                      url
                                      path
                                      mediaVersions {
                                        diskstore
                                        mimetype
                                        version
                                        createDate
                                      }
                                    }
                                    ... on Video {
                                      id
                                      url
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
                                    ... on ContentFieldGroup {
                                      path
                                      contentFields {
                                        ... on ContentFieldText {
                                          path
                                          value
                                        }
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";

        public override object Variables =>
            new
            { 
                contentId = ContentId
            };
        #endregion

        #region Constructor
        public OnBoardingDetailRequest(string contentId)
        {

            ContentId = contentId;

        }
        #endregion
    }
}
