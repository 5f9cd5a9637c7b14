/*
 * Builds a paged GraphQL query for the contents of one structure, fetching each node's id, publish
 * date, title, text fields and image or video media. Count is the page size and Offset the number
 * of items to skip; IncrementPage moves forward one page after a page is read, and Reset returns
 * to the first page. The parameterless constructor reads the structure id from the BoostTheChange
 * configuration, while the string constructor takes it from the caller. Both start at offset 0
 * with the configured page size.
 */
using System;
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    public class BCOnboardingRequest : GraphQLRequest
    {
        public string StructureId { get; set; }

        public int Count { get; set; }

        public int Offset { get; set; }

        /// <summary>
        /// Hack for the lack of client side support for caching in the moment of creation.
        /// Since this request is suposed to be made every time the screen is opened, we force reset of values to
        /// 0. This assures the first pages are taken on screen openning and this screen works the same independently
        /// of the caching.
        /// </summary>
        public void Reset()
        {
            // Re-reads the configured page size, so a Count changed through its public setter is
            // restored as well.
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }

        /// <summary>
        /// Advances by the current Count: with a page size of 10, Offset goes 0, 10, 20. Calling it
        /// twice without fetching skips a page.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }

        public override string Query
        {
            get
            {
                // Fragments choose fields by node type: text fields return values, media fields
                // return images with url and stored versions or videos with only id and url.
                return @"query($count:Int!, $offset:Int!, $structureId:String!){
                         contents(count: $count, offset: $offset, searchTerms: {
                           structureId: $structureId
                         }) {
                           nodes {
                             id
                             publishDate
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
                // The member names must match the query's $count, $offset and $structureId, or
                // those variables are left unset.
                return new
                {
                    count = Count.ToString(),
                    offset = Offset.ToString(),
                    structureId = StructureId
                };
            }
        }

        public BCOnboardingRequest()
        {
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            // Needs the BoostTheChange configuration to be a Dictionary<string, object>; a missing
            // onboardingStructureId key throws KeyNotFoundException and a null value throws on
            // ToString.
            StructureId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.BoostTheChange)["onboardingStructureId"].ToString();
        }

        /// <summary>
        /// Shared by the public string constructor through this(...) chaining.
        /// </summary>
        private BCOnboardingRequest(int count, int offset, string structureId)
        {
            Count = count;
            Offset = offset;
            StructureId = structureId;
        }

        /// <summary>
        /// Matches the parameterless constructor's page size and offset but takes the structure id
        /// from the caller instead of configuration.
        /// </summary>
        public BCOnboardingRequest(string structureId) : this(GenericUtils.GetPageSize(), 0, structureId)
        {
        }
    }
}
