/*
 * Pages through an advanced content search. The constructor builds a text filter on a structure
 * id, optionally narrowed by extra query terms, and sets the first page. Variables sends count,
 * offset and that filter, and each IncrementPage call moves the window one page forward before the
 * next send.
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class ArticlesAdvanceRequest : GraphQLRequest
    {
        /// <summary>
        /// This is the search expression passed as $query; it is built once in the constructor and
        /// not changed afterwards.
        /// </summary>
        public string SubQuery { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        public string CategoryId { get; private set; }

        public override string Query
        {
            // Here count, offset and query are optional Int and String variables. Only text and
            // media fields of the version are selected, with images and videos giving their url
            // and mime types.
            get => @"query ($count: Int, $offset: Int, $query: String) {
                            contentsAdvancedSearch(count: $count, offset: $offset, query: $query) {
                            nodes {
                              id
                              publishDate
                              allowsLikes
                              countLikes
                              countComments
                              allowsComments
                              iLike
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
                                      ... on Image {
                                        url
                                        mediaVersions {
                                          mimetype
                                        }
                                      },
                                      ... on Video {
                                        url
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
                        }";
        }

        public override object Variables => new
        {
            count = Count,
            offset = Offset,
            query = SubQuery
        };

        /// <summary>
        /// articlesIds is pasted verbatim inside the parentheses, so it must already be a valid
        /// expression in the search syntax. structureid is placed inside single quotes the same
        /// way.
        /// </summary>
        public ArticlesAdvanceRequest(string structureid, string articlesIds = null)
        {
            // Example: structureid "S1" and articlesIds "a OR b" give "structureId: 'S1' AND (a OR
            // b)". If articlesIds is null or empty, the text is only "structureId: 'S1'".
            this.SubQuery = "structureId: '" + structureid + "'" + (string.IsNullOrEmpty(articlesIds) ? "" : " AND (" + articlesIds + ")");
            // The page size comes from GenericUtils.GetPageSize at construction; later changes to
            // that setting do not affect an existing request.
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }

        public void IncrementPage()
        {
            // Example: with a page size of 20, successive calls give offsets 0, 20, 40. There is
            // no upper limit here; the caller decides when to stop.
            Offset += Count;
        }
    }
}
