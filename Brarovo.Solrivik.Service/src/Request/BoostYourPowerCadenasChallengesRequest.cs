/*
 * Pages through challenge contents of one structure, optionally filtered by search terms. The
 * constructor sets structure, terms and the configured page size, Variables sends them with the
 * current offset, and IncrementPage advances that offset. Each node carries its author with photo,
 * counters, like state, title, text fields and images with their size.
 */
using System;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class BoostYourPowerCadenasChallengesRequest : GraphQLRequest
    {
        public string StructureId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        /// <summary>
        /// Get-only, so the terms are fixed for the life of the request; a different search needs a
        /// new instance.
        /// </summary>
        public string SearchTerm { get; }

        /// <summary>
        /// searchTerm maps to the terms key of searchTerms; it is declared as optional String, so
        /// null is allowed.
        /// </summary>
        public override string Query => @"query ($count: Int!, $offset: Int!, $structureId: String!, $searchTerm: String) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId, terms: $searchTerm}) {
                            nodes {
                              id
                              author {
                                    id
                                    username
                                    firstName
                                    photoMedia
                                    {
                                        id
                                        url
                                    }
                              }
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
                                        width
                                        height
                                      }
                                    }
                                  }
                                }
                              }
                            }
                          }
                        }";

        public override object Variables => new
        {
            structureId = StructureId,
            searchTerm = SearchTerm,
            count = Count,
            offset = Offset
        };

        /// <summary>
        /// searchTerm defaults to null, and paging starts at offset 0 with the configured page
        /// size.
        /// </summary>
        public BoostYourPowerCadenasChallengesRequest(string structureId, string searchTerm = null)
        {
            StructureId = structureId;
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            SearchTerm = searchTerm;
        }

        public void IncrementPage()
        {
            // Example: a page size of 20 gives offsets 0, 20, 40.
            Offset += Count;
        }
    }
}
