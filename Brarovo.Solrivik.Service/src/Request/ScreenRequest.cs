/*
 * Builds a query for the first 20 content nodes of the structure id passed to the constructor,
 * ordered by publish date ascending. Each node returns its id, the version scope id and title, its
 * text and HTML field values, and image media with url and size.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class ScreenRequest : GraphQLRequest
    {
        #region Properties

        /// <summary>
        /// All three properties have private setters and are assigned only in the constructor.
        /// </summary>
        public String StructureId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }

        public override string Query
        {
            get
            {
                // Count and offset are query variables, but the class has no method that changes
                // them, so an instance always asks for the first 20 results. Media other than
                // Image match no fragment and return with no fields.
                return @"query ($count: Int!, $offset: Int!, $structureId: String!) {
                            contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId}, sort: {field: PUBLISH_DATE, sortType:ASC}) {
                                nodes {
                                    id
                                    contentVersionScope{
                                        id
                                        title
                                        contentFields{
                                            ... on ContentFieldText {
                                                path
                                                value
                                            }
                                            ... on ContentFieldHtml{
                                                path
                                                value
                                            }
                                            ... on ContentFieldMedia {
                                                path
                                                media {
                                                    ... on Image {
                                                        url
                                                        height
                                                        width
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

        public override object Variables
        {
            get
            {
                return new
                {
                    count = this.Count.ToString(),
                    offset = this.Offset.ToString(),
                    structureId = this.StructureId
                };
            }
        }

        #endregion

        public ScreenRequest(string structureId) : base()
        {
            // Unlike the product tour requests, the structure id comes from the caller rather than
            // from configuration.
            this.StructureId = structureId;
            this.Count = 20;
            this.Offset = 0;
        }
    }
}
