/*
 * Pages through contents of the structure configured as "ideaStructureId", narrowed to the given
 * tag ids. Each node returns author, categories, tags and text fields, and pageInfo adds the total
 * number of matches. The constructor starts at offset 0 with pages of 5. IncrementPage moves
 * forward one page, so reading Variables after each call asks for the next slice.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    public class BCIdeasRequest : GraphQLRequest
    {
        public String StructureId { get; set; }

        public Int32 Count { get; set; }

        public Int32 Offset { get; set; }

        /// <summary>
        /// Sent unchanged as $tagIds. The list is stored by reference, so changes the caller makes
        /// to it show up in the next Variables object.
        /// </summary>
        public List<String> TagIds { get; set; }

        public override String Query
        {

            get
            {
                // pageInfo.totalElements gives the full number of matches, which lets a caller
                // compare it with Offset to tell when the last page has been read.
                return @"query ($count: Int!, $offset: Int!, $structureId: String!, $tagIds: [String!]) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId, tagIds: $tagIds}) {
                            pageInfo{
                              totalElements
                            }
                            nodes {
                              id
                              defaultLanguage
                              languages
                              publishDate
                              author {
                                firstName
                                middleName
                                lastName
                                employeeId
                                countryList{
                                  name
                                }
                                workCenterIdList
                              }
                              categories {
                                id
                                name
                                parentId
                                priority
                              }
                              tags {
                                id
                                name
                              }
                              contentVersionScope {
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
                        ";
            }
        }

        public override Object Variables
        {
            get
            {
                return new
                {  
                    count = Count.ToString(),
                    offset = Offset.ToString(),
                    structureId = StructureId,
                    tagIds = TagIds
                };
            }
        }

        public BCIdeasRequest(List<String> tagIds) : base()
        {            
            Count = 5;
            Offset = 0;
            StructureId = ConfigurationFacade.Configuration.BoostTheChange["ideaStructureId"].ToString();
            TagIds = tagIds;
        }

        /// <summary>
        /// Advances by the current page size: with Count 5, successive calls move Offset from 0 to
        /// 5 to 10. It does not compare Offset against any total.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
