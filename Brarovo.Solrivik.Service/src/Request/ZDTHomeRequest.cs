/*
 * Pages through contents of four configured structures, optionally narrowed to one category,
 * twenty items per page. The filter string is built once in the constructor and never changes;
 * only Offset moves, through IncrementPage, and Variables picks up the new value on its next read.
 * Each node has the same fields as ZDTPostRequest plus its first comment.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
	public class ZDTHomeRequest : GraphQLRequest
    {
        public int Count { get; private set; }
        public int Offset { get; private set; }
        public string SubQuery { get; private set; }

        public override string Query
        {
			get
			{
                // Each node carries author with photo, publish and create dates, counters, flags,
                // tags, and its first comment with tags and notified users. The IContentField
                // fragment asks for path on every field implementing that interface, so unlisted
                // field types still return __typename and path. Groups open only one more level,
                // and inside it only text fields are requested.
                return @"query ($count: Int, $offset: Int, $query: String) {
	                      contentsAdvancedSearch(count: $count, offset: $offset, query: $query) {
                            nodes {
                              id
                              structureId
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
                              iFavourite
                              allowsLikes
                              allowsComments
                              tags {
                                id
                                name
                              }
                              comments(count: 1, offset: 0) {
                                value
                                author {
                                  username
                                }
                                tags {
                                  id
                                  name
                                }
                                notifiedUsers {
                                  id
                                  username
                                  isSiteActivated
                                  activatedSitesId
                                }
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
                                  ... on ContentFieldHtml {
                                    path
                                    value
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
                                        mediaVersions {
                                          mimetype
                                        }
                                      }
                                      ... on Video {
                                        url
                                        id
                                        width
                                        height
                                        mediaVersions {
                                          mimetype
                                        }
                                      }
                                      ... on Document {
                                        id
                                        path
                                        url
                                        mediaVersions {
                                          mimetype
                                        }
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
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";
            }
        }

        /// <summary>
        /// Count and Offset go out as integers, matching the Int declarations, and SubQuery goes
        /// unchanged as $query.
        /// </summary>
        public override object Variables { get => new { count = Count, offset = Offset, query = SubQuery }; }

        public ZDTHomeRequest(string categoryId = null)
        {
            Count = 20;
            Offset = 0;
            // Builds one parenthesised OR over the ZDT values postStructureId, articleStructureId,
            // weeklyStructureId and dynamicBuenosDiasStructureId, in that order. With ids P, A, W
            // and D it gives "(structureId: 'P' OR structureId: 'A' OR structureId: 'W' OR
            // structureId: 'D')". string.Format turns each configuration value into text by
            // calling ToString on it.
            SubQuery = string.Format("({0}: '{1}' OR ", "structureId", ConfigurationFacade.Configuration.ZDT["postStructureId"]) +
                       string.Format("{0}: '{1}' OR ", "structureId", ConfigurationFacade.Configuration.ZDT["articleStructureId"]) +
                       string.Format("{0}: '{1}' OR ", "structureId", ConfigurationFacade.Configuration.ZDT["weeklyStructureId"]) +
                       string.Format("{0}: '{1}')", "structureId", ConfigurationFacade.Configuration.ZDT["dynamicBuenosDiasStructureId"]);

            // The category clause is appended after the closing parenthesis, so it applies to the
            // whole OR group. With category c the filter ends "structureId: 'D') AND categoryId:
            // 'c'".
            if (categoryId.IsNotNullOrEmpty())
            {
                SubQuery += " AND categoryId: '" + categoryId + "'";
            }
        }

        /// <summary>
        /// Steps Offset by Count (0, 20, 40), so each later send asks for the next slice under the
        /// same filter.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
