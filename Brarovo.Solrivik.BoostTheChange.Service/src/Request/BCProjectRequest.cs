/*
 * Builds a GraphQL query that fetches a single content item by id, with its default and available
 * languages, publish date, categories with parent ids, tags, and the fields of its current
 * version. Field fragments cover text values, images with url and dimensions, selector options,
 * and groups whose children are text fields; these JSON keys line up with ContentField's value,
 * media, selectedOptions and contentFields members. ContentId has a private setter, so the target
 * is fixed once the request is built.
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
	public class BCProjectRequest: GraphQLRequest
	{
        public string ContentId { get; private set; }

        public override string Query
        {
            get
            {
                // Groups fetch only one level of text children; any other child type inside a
                // group comes back without its values, since no fragment selects them.
                return @"query ($contentId: String!) {
                          content(id: $contentId) {
                            id
                            defaultLanguage
                            languages
                            publishDate
                            categories {
                              id
                              name
                              parentId
                            }
                            tags {
                              id
                              name
                            }
                            contentVersionScope {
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
                                      width
                                      height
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
                                  }
                                }
                              }
                            }
                          }
                        }
                        ";
            }
        }

        public override object Variables
        {
            get
            {
                // The member name contentId must match $contentId in the query text, or the
                // required variable goes unset.
                return new { contentId = this.ContentId };
            }
        }

        /// <summary>
        /// The id is stored as given; nothing checks it for null or empty.
        /// </summary>
        public BCProjectRequest(string contentId)
        {
            ContentId = contentId;
        }
	}
}
