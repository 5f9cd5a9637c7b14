/*
 * Fetches the first content of the customer care structure, optionally narrowed by category, with
 * its title and its text, HTML (with CSS) and image or video fields. The structure id is read from
 * configuration at construction. Nothing pages, so each instance asks for the same single item
 * every time.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    public class ZHCustomerCareRequest : GraphQLRequest
    {
        public string StructureId { get; }
        public int Count { get; }
        public int Offset { get; }
        public string CategoryId { get; private set; }

        /// <summary>
        /// count 1 and offset 0 are written into the query, and only $structureId and $categoryId
        /// are declared. The Count and Offset sent in Variables therefore do not change which item
        /// is fetched.
        /// </summary>
        public override string Query => @"query ($structureId: String!, $categoryId: String) {
                      contents(count: 1, offset: 0, searchTerms: {structureId: $structureId, categoryId: $categoryId}) {
                        nodes {
                          id
                          contentVersionScope {
                            title
                            contentFields {
                              ... on ContentFieldText {
                                path
                                value
                              }
                              ... on ContentFieldHtml {
                                path
                                value
                                css
                              }
                              ... on ContentFieldMedia {
                                path
                                media {
                                  ... on Image {
                                    url
                                    width
                                    height
                                    mediaVersions {
                                    mimetype
                                    }
                                  }
                                  ... on Video {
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
                }";

        public override object Variables
        {
            get
            {
                return new
                {
                    structureId = StructureId,
                    count = Count,
                    offset = Offset,
                    categoryId = CategoryId
                };
            }
        }

        public ZHCustomerCareRequest(string categoryId)
        {
            // The value is taken from configuration once, so a changed setting needs a new
            // instance.
            StructureId =
                ConfigurationFacade.Configuration.ZH["customerCareArticleStructureId"].ToString();
            // These values match the literals in the query. Fetching more than one item requires
            // changing the query text itself.
            Count = 1;
            Offset = 0;
            // null is accepted here, since $categoryId is a nullable String.
            CategoryId = categoryId;
        }
    }
}
