/*
 * Pages through place content items of the TravelIn place structure filtered by category ids. Each
 * item comes back with publish and rating data, category ids, title, and selector, HTML, text,
 * image and grouped text fields. The public constructor starts at offset 0 with the configured
 * page size. IncrementPage and DecrementPage move Offset by Count in either direction, and Reset
 * returns to the first page.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class TravelInPlacesRequest : GraphQLRequest
    {
        private const string query = @"query ($count: Int!, $offset: Int!, $categoryIds: [String!], $structureId: String!) {
                  contents(count: $count, offset: $offset, searchTerms: {categoryIds: $categoryIds, structureId: $structureId}) {
                    nodes {
                      id
                      publishDate
                      allowsComments
                      iRating
                      averageRating
                      countUserRatings
                      categoriesId
                      contentVersionScope {
                        id
                        title
                        contentFields {
                          ... on ContentFieldSelector {
                            path
                            selectedOptions
                          }
                          ... on ContentFieldHtml {
                            path
                            value
                          }
                          ... on ContentFieldText {
                            path
                            value
                          }
                          ... on ContentFieldMedia {
                            path
                            media {
                              ... on Image {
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
                            }
                          }
                        }
                      }
                    }
                  }
                }
                ";

        public string StructureId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        public string[] CategoryIds { get; private set; }

        public override string Query => query;

        /// <summary>
        /// count and offset are sent as text, so Count 10 becomes "10", while categoryIds is sent
        /// as the array held.
        /// </summary>
        public override object Variables => new { 
                structureId = StructureId,
                count = Count.ToString(),
                offset = Offset.ToString(),
                categoryIds = CategoryIds
            };

        /// <summary>
        /// Private, so outside code cannot choose count and offset; the public constructor always
        /// passes the page size and 0. It also reads the place structure id from configuration.
        /// </summary>
        private TravelInPlacesRequest(int count, int offset, string[] categoryIds) 
        {
            Count = count;
            Offset = offset;
            CategoryIds = categoryIds;
            StructureId = ConfigurationFacade.Configuration.TravelIn["placeStructureId"].ToString();
        }

        /// <summary>
        /// categoryIds is passed through unchanged, so a null array stays null.
        /// </summary>
        public TravelInPlacesRequest(string[] categoryIds) : this(GenericUtils.GetPageSize(), 0, categoryIds) { }        

        /// <summary>
        /// Count is read again from GenericUtils rather than kept from construction.
        /// </summary>
        public void Reset()
        {
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }

        public void IncrementPage()
        {
            Offset += Count;
        }

        /// <summary>
        /// Back one page, after a page that did not arrive.
        /// </summary>
        public void DecrementPage()
        {
            // This undoes IncrementPage only while Count is unchanged. With Count 10, an offset of
            // 20 returns to 10, and an offset of 0 goes to -10.
            Offset -= Count;
        }
    }
}
