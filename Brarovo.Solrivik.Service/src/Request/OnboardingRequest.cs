/*
 * Builds a paged GraphQL read of content belonging to one structure id. For each node it returns
 * the title, text fields and media; images include path and version details, while videos return
 * only id and url.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Services;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Service.Request
{
    public class OnboardingRequest : GraphQLRequest
    {
        /// <summary>
        /// Public setters let callers change the structure, page size or offset between sends.
        /// Variables reads whatever values they hold at that moment.
        /// </summary>
        public string StructureId { get; set;}
        public int Count { get; set; }
        public int Offset { get; set; }

        public override string Query =>
          @"query($count:Int!, $offset:Int!, $structureId:String!){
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

        public override object Variables =>
          new
          {
              count = Count.ToString(),
              offset = Offset.ToString(),
              structureId = StructureId
          };

        /// <summary>
        /// The parameterless form asks for 10 items per page and reads the structure id from the
        /// OnBoarding configuration section. That read throws if the section is not a
        /// Dictionary&lt;string, object&gt; or the key is missing.
        /// </summary>
        public OnboardingRequest()
        {
            Count = 10;
            Offset = 0;
            StructureId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.OnBoarding)["structureId"].ToString();
        }

        private OnboardingRequest(int count, int offset, string structureId)
        {
            Count = count;
            Offset = offset;
            StructureId = structureId;
        }

        /// <summary>
        /// This form uses the shared page size instead of 10.
        /// </summary>
        public OnboardingRequest(string structureId): this(GenericUtils.GetPageSize(), 0, structureId)
        {

        }

        /// <summary>
        /// Sets Count to the shared page size even when the instance began with 10. StructureId is
        /// left unchanged.
        /// </summary>
        public void Reset()
        {
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }

        public void IncrementPage()
        {
            // With Count 10, successive calls give offsets 10, 20 and 30.
            Offset += Count;
        }

    }
}
