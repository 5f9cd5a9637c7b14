/*
 * Sends a GraphQL mutation that records a rating for one content item and reads back the item's
 * own rating, average and rating count.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Service.Request
{
    public class TravelInRatingPlaceRequest : GraphQLRequest
    {
        private const string query = @"mutation ($rating: RatingInput!) {
                          rating(rating: $rating) {
                            id
                            content
                            {
                               id
                               iRating
                               averageRating
                               countUserRatings
                            }
                          }
                        }";

        public string ContentId { get; private set; }
        public int Value { get; private set; }

        public override string Query => query;

        /// <summary>
        /// Both values go inside a single rating object, matching the $rating: RatingInput!
        /// variable. Value is passed as given, with no range check.
        /// </summary>
        public override object Variables => new {
            rating = new { 
                contentId = ContentId, 
                value = Value
            }
        };

        public TravelInRatingPlaceRequest(string contentId, int value)
        {
            ContentId = contentId;
            Value = value;            
        }
    }
}
