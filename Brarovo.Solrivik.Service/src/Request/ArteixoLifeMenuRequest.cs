/*
 * Builds a paged GraphQL query for the content items of one structure id, asking for each item's
 * id, categories, title, text fields and image URLs. Paging is fixed at 20 items from offset 0,
 * and all setters are private. IncrementPage is therefore the only way to change Offset, and it
 * only moves forward.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request {
    public class ArteixoLifeMenuRequest : GraphQLRequest {
        public string StructureId { get; private set; }
        public int Count { get; private set; }
        public int Offset { get; private set; }
        public override string Query {
            // Only Image media is selected, and only its url, so other media kinds come back with
            // no fields.
            get; } = @"query ($count: Int!, $offset: Int!, $structureId: String!) {
                          contents(count: $count, offset: $offset, searchTerms: {structureId: $structureId}) {
                            nodes {
                              id
                              categories {
                                id
                                name
                              }
                              contentVersionScope {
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
        /// Count and Offset are sent as strings, so the first page sends "20" and "0".
        /// </summary>
        public override object Variables
            => new
            {
                count = Count.ToString(),
                offset = Offset.ToString(),
                structureId = StructureId
            };

        public ArteixoLifeMenuRequest(string structureId) : base() {
            StructureId = structureId;
            Count = 20;
            Offset = 0;
        }
        /// <summary>
        /// Each call adds 20, giving offsets 0, 20, 40.
        /// </summary>
        public void IncrementPage() => Offset += Count;
    }
}
