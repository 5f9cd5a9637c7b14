/*
 * Builds a paged query for the content items of one structure, with each node's publish date,
 * title and fields shaped the same way as the single-item query in OnBoardingDetailRequest. The
 * structure id comes either from the InStories configuration section under onboardingStructureId
 * or from the caller. Paging is held in Count and Offset, which have public setters, with
 * IncrementPage stepping forward and Reset returning to the first page.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using System;
using System.Collections.Generic;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class OnBoardingRequest : GraphQLRequest
    {
        #region Properties
        public string StructureId { get; set; }
        public int Count { get; set; }
        public int Offset { get; set; }

        public override string Query => @"query ($count: Int!, $offset: Int!, $structureId: String!) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId}) {
                            nodes {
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
                          }
                        }";

        /// <summary>
        /// The page values go out as ToString() text, e.g. 10 becomes "10".
        /// </summary>
        public override object Variables =>
            new
            {
                count = Count.ToString(),
                offset = Offset.ToString(),
                structureId = StructureId
            };
        #endregion

        #region Constructors
        /// <summary>
        /// Uses a fixed page size of 10 and reads the structure id from configuration once, at
        /// construction; the string is stored, so an existing instance keeps the id it read.
        /// </summary>
        public OnBoardingRequest()
        {
            Count = 10;
            Offset = 0;
            StructureId = ConfigurationFacade.Configuration.InStories["onboardingStructureId"].ToString();
        }

        /// <summary>
        /// Private, so outside callers go through one of the two public constructors, both of which
        /// start at offset 0.
        /// </summary>
        private OnBoardingRequest(int count, int offset, string structureId)
        {
            Count = count;
            Offset = offset;
            StructureId = structureId;

        }

        /// <summary>
        /// Unlike the parameterless constructor, this takes its page size from
        /// GenericUtils.GetPageSize() rather than 10.
        /// </summary>
        public OnBoardingRequest( string structureId) : this(GenericUtils.GetPageSize(), 0, structureId)
        {
        }
        #endregion

        #region Utils functions
        /// <summary>
        /// Sets Count from GenericUtils.GetPageSize() even on an instance built with the
        /// parameterless constructor, so the page size after Reset can differ from the 10 used
        /// before it.
        /// </summary>
        public void Reset()
        {
            this.Count = GenericUtils.GetPageSize();
            this.Offset = 0;
        }
        public void IncrementPage()
        {
            // Moves one page forward: with Count 10 the offsets run 0, 10, 20.
            this.Offset += this.Count;
        }
        #endregion
    }
}
