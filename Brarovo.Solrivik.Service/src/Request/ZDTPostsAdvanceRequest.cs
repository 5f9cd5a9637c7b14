/*
 * Builds a GraphQL contentsAdvancedSearch request whose query argument is a filter string
 * assembled once in the constructor from a post structure id, an optional author fragment, a
 * category list and an optional workshop branch. The string is kept in SubQuery and sent by
 * Variables with Count and Offset. Count starts at 20 and Offset at 0, and IncrementPage moves
 * Offset one page on so one instance can fetch successive pages.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;


namespace Brarovo.Solrivik.Service.Request
{

    public class ZDTPostsAdvanceRequest : GraphQLRequest
    {
        public string SubQuery { get; private set; }
        public int Count { get; private set; }
        /// <summary>
        /// Nodes to skip; 0 at first, then grown by Count in IncrementPage.
        /// </summary>
        public int Offset { get; private set; }

        /// <summary>
        /// Each node brings its author, counts and flags, tags, only its first comment (count 1,
        /// offset 0) with notified users, and the title with text, HTML, media and grouped text
        /// fields.
        /// </summary>
        public override string Query => @"query ($count: Int, $offset: Int, $query: String) {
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

        /// <summary>
        /// Rebuilt on each read, so the offset set by IncrementPage reaches the next request.
        /// </summary>
        public override object Variables => new { count = Count, offset = Offset, query = SubQuery };

        /// <summary>
        /// authorIds is a ready-made filter fragment placed in parentheses as given; isCC picks the
        /// commercial structure ids; isCategorySelected joins per-category clauses with OR when
        /// true and AND when false; needWorkshop adds an OR branch for the workshop structure.
        /// </summary>
        public ZDTPostsAdvanceRequest(
string authorIds = null,
List<string> categories = null,
bool needWorkshop = false,
bool isCC = false,
bool isCategorySelected = false)
        {
            var structureId = !isCC ? ConfigurationFacade.Configuration.ZDT["postStructureId"].ToString() : ConfigurationFacade.Configuration.ZDT["postCommercialStructureId"].ToString();
            // Drops null, empty and "All" entries, so "All" means no category filter; a null list
            // stays null. Example: ["All", "", "7"] becomes ["7"] and takes the single-clause
            // branch below.
            categories = categories?.Where(c => !string.IsNullOrEmpty(c) && !c.Equals("All")).ToList();

            // Zero or one category gives one clause. Example with structure id S, category 7 and
            // no authors: (structureId: 'S' AND categoryId: '7').
            if (categories.IsNullOrEmpty() || categories.Count == 1)
            {
                SubQuery = "(structureId: '" + structureId + "'";

                if (authorIds.IsNotNullOrEmpty())
                {
                    SubQuery += " AND (" + authorIds + ")";
                }

                // The list and its first item are checked again because this branch is also taken
                // with no categories.
                if (categories.IsNotNullOrEmpty() && categories.FirstOrDefault().IsNotNullOrEmpty())
                {
                    SubQuery += " AND categoryId: '" + EscapeValue(categories.FirstOrDefault()) + "'";
                }

                SubQuery += ")";
            }
            else
            {
                // Two or more categories give one clause per category, each repeating the
                // structure id and author fragment; SubQuery is still null here and C#
                // concatenation treats null as empty.
                foreach (string c in categories)
                {
                    SubQuery += "(structureId: '" + structureId + "'";

                    if (authorIds.IsNotNullOrEmpty())
                    {
                        SubQuery += " AND (" + authorIds + ")";
                    }

                    SubQuery += " AND categoryId: '" + EscapeValue(c) + "'";

                    // Adds the joiner after every item except one equal to the last, which only
                    // closes its clause. Example, categories 1 and 2 with isCategorySelected true:
                    // (structureId: 'S' AND categoryId: '1') OR (structureId: 'S' AND categoryId:
                    // '2').
                    SubQuery += !categories.LastOrDefault().Equals(c) ? (isCategorySelected ? ") OR " : ") AND ") : ")";
                }
            }

            // Wraps the post filter and adds an OR branch with the same author and category
            // conditions against the workshop structure id, chosen by isCC like the post id.
            if (needWorkshop)
            {
                var structureTallerId = !isCC ? ConfigurationFacade.Configuration.ZDT["workshopStructureId"].ToString() : ConfigurationFacade.Configuration.ZDT["workshopCommercialStructureId"].ToString();

                if (categories.IsNullOrEmpty() || categories.Count == 1)
                {
                    // Example with post id S, workshop id W, category 7 and no authors:
                    // ((structureId: 'S' AND categoryId: '7')) OR ((structureId: 'W' AND
                    // categoryId: '7')).
                    SubQuery = "(" + SubQuery + ")";
                    SubQuery += " OR ((structureId: '" + structureTallerId + "'";

                    if (authorIds.IsNotNullOrEmpty())
                    {
                        SubQuery += " AND (" + authorIds + ")";
                    }

                    if (categories.IsNotNullOrEmpty() && categories.FirstOrDefault().IsNotNullOrEmpty())
                    {
                        SubQuery += " AND categoryId: '" + EscapeValue(categories.FirstOrDefault()) + "'";
                    }

                    SubQuery += "))";
                }
                else
                {
                    // The workshop clauses are built as in the post loop, inside one group opened
                    // by " OR (".
                    SubQuery = "(" + SubQuery + ")";
                    SubQuery += " OR (";

                    foreach (string c in categories)
                    {
                        SubQuery += "(structureId: '" + structureTallerId + "'";

                        if (authorIds.IsNotNullOrEmpty())
                        {
                            SubQuery += " AND (" + authorIds + ")";
                        }

                        SubQuery += " AND categoryId: '" + EscapeValue(c) + "'";

                        // Same joiner rule as the post loop, but the last clause also closes the
                        // group opened at " OR (", hence "))".
                        SubQuery += !categories.LastOrDefault().Equals(c) ? (isCategorySelected ? ") OR " : ") AND ") : "))";
                    }
                }

            }

            Count = 20;
            Offset = 0;
        }

        /// <summary>
        /// With Count 20, successive calls move Offset to 20, 40, 60; no limit is checked, so the
        /// caller decides when to stop.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }

        /// <summary>
        /// Doubles backslashes first and then puts a backslash before each single quote, so a'b
        /// becomes a\'b; escaping quotes first would double the backslashes just added. Only
        /// entries kept by the empty-string filter reach it here.
        /// </summary>
        private static string EscapeValue(string value)
        {
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

    }

}
