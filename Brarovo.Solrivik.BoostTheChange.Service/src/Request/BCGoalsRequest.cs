/*
 * Builds a GraphQL query that pages through contents of the structure configured under
 * "okrStructureId". For each node it returns the id, publish date, categories with priority, and
 * the text and image fields of its current version. The constructor sets the first page to 20
 * items at offset 0 and reads the structure id from configuration once. Count, Offset and
 * StructureId all have public setters, so a caller can change the page or structure before
 * Variables is read.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using System;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    public class BCGoalsRequest : GraphQLRequest
    {

        public String StructureId { get; set; }

        public Int32 Count { get; set; }

        public Int32 Offset { get; set; }

        /// <summary>
        /// Text and media fields come back together in contentFields and are told apart by their
        /// path. A media field carries id, url and path only when its media is an Image.
        /// </summary>
        public override String Query
        {

            get
            {
                return
                    @"query ($count: Int!, $offset: Int!, $structureId: String!) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId}) {
                            nodes {
                              id
                              publishDate
                              categories{
                                id
                                name
                                priority
                              }
                              contentVersionScope {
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
        /// A new anonymous object is built on every read, so the values sent are whatever the
        /// properties hold at that moment.
        /// </summary>
        public override Object Variables
        {

            get { return new { count = Count.ToString(), offset = Offset.ToString(), structureId = StructureId }; }

        }

        #region Constructor

        public BCGoalsRequest() : base()
        {
            Count = 20;
            Offset = 0;
            StructureId = ConfigurationFacade.Configuration.BoostTheChange["okrStructureId"].ToString();
        }

        #endregion

    }
}
