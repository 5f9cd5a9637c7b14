/*
 * Builds a paged contentsAdvancedSearch request over contents of a set of configured structures,
 * optionally narrowed to a list of categories. The filter text is assembled once in the
 * constructor from structure ids read from ConfigurationFacade's ZDT settings and is sent as the
 * $query variable, next to Count and Offset. Callers send the request, call IncrementPage to move
 * Offset forward by one page, and send it again. Variables is rebuilt on every read, so it follows
 * the current Offset without any further step.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZDTArticlesRequest : GraphQLRequest
    {
        /// <summary>
        /// Filter text for the search, written only by the constructor. It starts as null, and the
        /// first += still yields plain text because C# string concatenation treats null as an empty
        /// string.
        /// </summary>
        public string SubQuery { get; private set; }
        /// <summary>
        /// Page size fixed at 20 by the constructor; Offset starts at 0 and only IncrementPage
        /// changes it.
        /// </summary>
        public int Count { get; private set; }
        public int Offset { get; private set; }

        public override string Query
        {
			get
			{
                // Each node carries its counters, like and favourite flags, and the title and
                // fields of its current version, with no author, tags or comments. Groups open two
                // more levels. The innermost level has only a ContentFieldMedia fragment limited
                // to Image and Video, so text fields or documents there come back as empty
                // objects.
                return @"query ($count: Int, $offset: Int, $query: String) {
                          contentsAdvancedSearch(count: $count, offset: $offset, query: $query) {
                            nodes {
                              id
                              structureId
                              publishDate
                              allowsLikes
                              countLikes
                              countComments
                              allowsComments
                              iLike
                              iFavourite
                              contentVersionScope {
                                title
                                contentFields {
                                  ... on ContentFieldText {
                                    path
                                    value
                                  }
                                  ... on ContentFieldMedia {
                                    path
                                    media {
                                      __typename
                                      ... on Image {
                                        id
                                        url
                                        width
                                        height
                                        mediaVersions {
                                          mimetype
                                        }
                                      }
                                      ... on Video {
                                        id
                                        url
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
                                      ... on ContentFieldHtml {
                                        path
                                        value
                                      }
                                      ... on ContentFieldMedia {
                                        path
                                        media {
                                          ... on Document {
                                            url
                                            mediaVersions {
                                              mimetype
                                            }
                                          }
                                          ... on Image {
                                            id
                                            url
                                            width
                                            height
                                            mediaVersions {
                                              mimetype
                                            }
                                          }
                                          ... on Video {
                                            id
                                            url
                                            width
                                            height
                                            mediaVersions {
                                              mimetype
                                            }
                                          }
                                        }
                                      }
                                      ... on ContentFieldGroup {
                                        path
                                        contentFields {
                                          ... on ContentFieldMedia {
                                            path
                                            media {
                                              ... on Image {
                                                id
                                                url
                                                width
                                                height
                                                mediaVersions {
                                                  mimetype
                                                }
                                              }
                                              ... on Video {
                                                id
                                                url
                                                width
                                                height
                                                mediaVersions {
                                                  mimetype
                                                }
                                              }
                                            }
                                          }
                                        }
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
		/// Count and Offset go out as integers, matching the Int declarations, and SubQuery is
		/// passed unchanged as $query.
		/// </summary>
		public override object Variables { get => new { count = Count, offset = Offset, query = SubQuery }; }

		/// <summary>
		/// categoryListId defaults to null. The IsNotNullOrEmpty check below chooses between the
		/// plain filter shape and the per-category filter shape.
		/// </summary>
		public ZDTArticlesRequest(bool isDTM, List<string> categoryListId = null)
        {
            Count = 20;
            Offset = 0;

            // With isDTM only the dtmStructureId value is used. Otherwise three ids are used in
            // the order articleStructureId, weeklyStructureId, dynamicBuenosDiasStructureId. The
            // last element of this array decides where the joining " OR " stops.
            var structureIds = isDTM ? new string[] { ConfigurationFacade.Configuration.ZDT["dtmStructureId"].ToString() }
                                     : new string[] { ConfigurationFacade.Configuration.ZDT["articleStructureId"].ToString(),
                                      ConfigurationFacade.Configuration.ZDT["weeklyStructureId"].ToString(),
                                      ConfigurationFacade.Configuration.ZDT["dynamicBuenosDiasStructureId"].ToString()
                };

            foreach (var structureId in structureIds)
            {
                // Each structure opens its own parenthesised clause; the branch below that handles
                // categories adds the closing parenthesis.
                SubQuery += "(structureId: '" + structureId + "'";

                if (categoryListId.IsNotNullOrEmpty())
                {
                    // Each category produces one clause pairing the current structure with that
                    // category. The last category is found by comparing values with LastOrDefault.
                    // For structure A and categories x, y the loop writes "(structureId: 'A' AND
                    // categoryId: 'x') OR (structureId: 'A' AND categoryId: 'y')".
                    foreach (var categoryId in categoryListId)
                    {
                        SubQuery += " AND categoryId: '" + categoryId + "'";
                        SubQuery += !categoryListId.LastOrDefault().Equals(categoryId) ? ") OR " : ")";


                        // A clause is reopened for the same structure only when another category
                        // follows, so the last category leaves the clause closed without a
                        // dangling opener.
                        if (!categoryListId.LastOrDefault().Equals(categoryId))
                        {
                            SubQuery += "(structureId: '" + structureId + "'";
                        }
                    }

                    // The category loop has already closed the last clause with ")", so structures
                    // are joined here with a bare " OR ". Nothing is appended after the last
                    // structure.
                    SubQuery += !structureIds.LastOrDefault().Equals(structureId) ? " OR " : string.Empty;
                }
                else
                {
                    // Without categories each clause is closed at once and joined with ") OR ".
                    // For ids A, W and D this gives "(structureId: 'A') OR (structureId: 'W') OR
                    // (structureId: 'D')".
                    SubQuery += !structureIds.LastOrDefault().Equals(structureId) ? ") OR " : ")";
                }
            }
        }

        /// <summary>
        /// Steps Offset by Count, so successive calls give 20, 40, 60. The filter never changes
        /// between pages.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
