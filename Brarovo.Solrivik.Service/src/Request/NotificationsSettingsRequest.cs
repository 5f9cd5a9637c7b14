using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service.Request
{
    /// <summary>
    /// Lists the content entries of one structure that describe notification settings. Only their
    /// titles and text fields are fetched.
    /// </summary>
    public class NotificationsSettingsRequest : GraphQLRequest
    {
        /// <summary>
        /// Gets the structure identifier.
        /// </summary>
        /// <value>
        /// The structure identifier.
        /// </value>
        public string
          StructureId
        {
            // Fixed for the life of the request.
            get;
        }

        /// <summary>
        /// Gets the count.
        /// </summary>
        /// <value>
        /// The count.
        /// </value>
        public int
          Count
        {
            // Page size taken from GenericUtils.GetPageSize in the constructor.
            get;
            private set;
        }

        /// <summary>
        /// Gets the offset.
        /// </summary>
        /// <value>
        /// The offset.
        /// </value>
        public int
          Offset
        {
            // Zero-based. It moves forward by Count on each IncrementPage.
            get;
            private set;
        }

        /// <summary>
        /// Gets the query.
        /// </summary>
        /// <value>
        /// The query.
        /// </value>
        public override string
          Query =>
            @"query ($count: Int!, $offset: Int!, $structureId: String!) {
                            contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId}) {
                                nodes {
                                    id
                                    contentVersionScope {
                                    title
                                    contentFields {
                                        ... on ContentFieldText {
                                        path
                                        value
                                        }
                                    }
                                    }
                                }
                             }
                        }";

        /// <summary>
        /// Gets the variables.
        /// </summary>
        /// <value>
        /// The variables.
        /// </value>
        public override object
          Variables =>
            new
            {
                count = Count.ToString(),
                offset = Offset.ToString(),
                structureId = StructureId
            };

        /// <summary>
        /// Initializes a new instance of the <see cref="NotificationsSettingsRequest"/> class.
        /// </summary>
        /// <param name="structureId">The structure identifier.</param>
        public NotificationsSettingsRequest(string structureId)
        {
            // Starts at the first page. There is no Reset, so reloading from the top needs a new
            // instance.
            Count = GenericUtils.GetPageSize();
            Offset = 0;
            StructureId = structureId;
        }

        /// <summary>
        /// Increments the page.
        /// </summary>
        public void IncrementPage()
        {
            // With a page size of 20, the offsets run 0, 20, 40.
            Offset += Count;
        }
    }
}
