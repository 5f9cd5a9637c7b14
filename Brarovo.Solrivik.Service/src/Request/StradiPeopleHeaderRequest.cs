/*
 * Builds a GraphQL query that takes the first content item of the configured header structure and
 * returns only its top-level media fields, each with path, image url and mime types.
 */
using System;
using System.Linq;

using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    public class StradiPeopleHeaderRequest : GraphQLRequest
    {
        public string StructureId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }

        public override string Query
        {
            get
            {
                // Only the Image fragment is selected inside media, so a video or document in a
                // top-level media field comes back without url or mime types. Fields inside groups
                // are not read at all.
                string query = @"query ($structureId: String!) {
                          contents(count: 1, offset: 0, searchTerms: {structureId: $structureId}) {
                            nodes {
                              contentVersionScope {
                                contentFields {
                                  ... on ContentFieldMedia {
                                    path
                                    media {
                                      ... on Image {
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

                return query;
            }
        }

        public override object Variables
        {
            get { return new { structureId = this.StructureId, count = this.Count, offset = this.Offset }; }
        }

        public StradiPeopleHeaderRequest()
        {
            // The structure id comes from StradiPeople configuration, not from the caller, so
            // every instance built under the same configuration asks for the same header.
            this.StructureId = ConfigurationFacade.Configuration.StradiPeople["headerStructureId"].ToString();
            // These match the literal count: 1 and offset: 0 written in the query text.
            this.Count = 1;
            this.Offset = 0;
        }
    }
}
