/*
 * Builds a paged GraphQL listing of contents for one structure id, sorted by publish date oldest
 * first. Each node comes with its id, title and fields, with images at the top level and documents
 * inside groups. The constructor takes the structure id from the caller and fixes the page at 20
 * items from offset 0. With no way to advance the offset, each instance always asks for that first
 * page.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class WeCareYouRequest : GraphQLRequest
    {
        public string StructureId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }

        public override string Query
        {
            get
            {
                // sortType ASC puts the earliest publish date first, the opposite of the DESC
                // order used by the search requests.
                string query = @"query ($count: Int!, $offset: Int!, $structureId: String!) {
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
                                            ... on ContentFieldGroup {
                                                path
                                                contentFields {
                                                    ... on ContentFieldText {
                                                        path
                                                        value
                                                    }
                                                    ... on ContentFieldMedia {
                                                        path
                                                        media {
                                                            ... on Document {
                                                                id
                                                                path
                                                                url
                                                            }
                                                        }
                                                    }
                                                    ... on ContentFieldHtml{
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
                return query;
            }
        }

        public override object Variables
        {
            // The names count, offset and structureId match the three $-variables declared in
            // Query.
            get { return new { count = this.Count.ToString(), offset = this.Offset.ToString(), structureId = this.StructureId }; }
        }

        /// <summary>
        /// structureId is not checked, so null or empty goes as it is into the non-null
        /// $structureId.
        /// </summary>
        public WeCareYouRequest(string structureId)
        {
            this.StructureId = structureId;
            // The page size of 20 is fixed here rather than read from the shared page size used by
            // the search and article requests. Count and Offset have private setters and are set
            // only in this constructor.
            this.Count = 20;
            this.Offset = 0;
        }
    }
}
