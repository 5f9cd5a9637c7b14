/*
 * Requests one page of contents of the configured bubbles structure, sorted by priority in
 * ascending order. The structure id is read from configuration at construction. Count and Offset
 * are public and settable, and IncrementPage advances Offset by Count. The class also carries a
 * MoreLeft flag and a single-slot semaphore, neither of which is read or changed anywhere in this
 * class.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using System.Threading;

namespace Brarovo.Solrivik.Service.Request
{
	public class ZDTBubblesRequest : GraphQLRequest
    {
        /// <summary>
        /// Read from the ZDT "bubblesStructureId" entry once, at construction, and stored as a
        /// string. Later configuration changes do not reach an existing instance.
        /// </summary>
        public string StructureId { get; private set; }
        public int Count { get; set; }
        public int Offset { get; set; }
        public bool MoreLeft { get; set; } = true;
        /// <summary>
        /// A SemaphoreSlim with initial and maximum count 1 lets at most one holder in at a time.
        /// MoreLeft starts true; code outside this class handles both.
        /// </summary>
        public SemaphoreSlim Lock = new SemaphoreSlim(1,1);

        public override string Query
        {
			get
			{
                // Lower priority values come first. Only text fields, image media and groups of
                // text fields are requested.
                return @"query ($count: Int!, $offset: Int!, $structureId: String!) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId}, sort: {field: PRIORITY, sortType: ASC}) {
                            nodes {
                                id
                                priority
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
                                                width
                                                height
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
            }";
            }
        }

		/// <summary>
		/// Count and Offset are sent in their string forms, for example "10" and "0".
		/// </summary>
		public override object Variables  { get => new { structureId = StructureId, count = Count.ToString(), offset = Offset.ToString() }; }


		/// <summary>
		/// There is no default page size; the caller picks both values, for example (10, 0) for the
		/// first ten items.
		/// </summary>
		public ZDTBubblesRequest(int count, int offset)
        {
            StructureId = ConfigurationFacade.Configuration.ZDT["bubblesStructureId"].ToString();
            Count = count;
            Offset = offset;
        }

        /// <summary>
        /// Adds Count to Offset, so with a count of 10 the offsets go 0, 10, 20.
        /// </summary>
        public void IncrementPage()
        {
            Offset += Count;
        }
    }
}
