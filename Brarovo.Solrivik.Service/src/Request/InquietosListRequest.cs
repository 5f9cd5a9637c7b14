/*
 * Builds paged GraphQL listings of contents for a structure id given by the caller. Each node
 * returns its current id, like and comment data, and text, image (with media versions) and video
 * fields. Count and Offset form the paging cursor: IncrementPage moves forward one page,
 * DecrementPage steps back, and Reset returns to the first page. Variables reads the current
 * values each time.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    public class InquietosListRequest : GraphQLRequest
    {
        public string StructureId { get; set; }

        public int Count { get; set; }
        
        public int Offset { get; set; }

        /// <summary>
        /// No HTML fields are selected, unlike the fashion listings, and each node also returns
        /// currentId.
        /// </summary>
        public override string Query =>
            @"query($count:Int!, $offset:Int!, $structureId:String!){
                         contents(count: $count, offset: $offset, searchTerms: {
                           structureId: $structureId
                         }) {
                           nodes {
                             id
                             publishDate
                             currentId
                             countLikes
                             countComments
                             iLike
                             allowsLikes
                             allowsComments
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

        /// <summary>
        /// count and offset are sent as strings, such as "40".
        /// </summary>
        public override object Variables => new
        {
            structureId = StructureId,
            count = Count.ToString(),
            offset = Offset.ToString(),
        };

        /// <summary>
        /// Private, so every instance starts through the public constructor at offset 0 with the
        /// configured page size.
        /// </summary>
        private InquietosListRequest(int count, int offset, string structureId)
        {
            Count = count;
            StructureId = structureId;
            Offset = offset;
        }

        public InquietosListRequest(string structureId) : this(GenericUtils.GetPageSize(), 0, structureId)
        {
        }

        public void Reset()
        {
            Count = GenericUtils.GetPageSize();
            Offset = 0;
        }

        /// <summary>
        /// With a page size of 20, offsets go 0, then 20, then 40.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }

        /// <summary>
        /// Back one page, after a page that did not arrive.
        /// </summary>
        public void DecrementPage()
        {
            // Subtracts the current Count, so it undoes IncrementPage exactly only if Count has
            // not changed between the two calls. For example, offset 40 with Count 20 returns to
            // 20.
            Offset -= Count;
        }
    }
}
