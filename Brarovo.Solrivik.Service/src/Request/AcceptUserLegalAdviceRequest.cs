/*
 * Builds a GraphQL mutation that marks the given user legal advice ids as accepted. The id array
 * from the constructor is sent unchanged as the single list variable `legalIds`.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class AcceptUserLegalAdviceRequest : GraphQLRequest
    {
        public string[] AcceptedLegalIds { get; set; }

        public override string Query => @"mutation($legalIds:[String!]!)
                        {
                         userAcceptsLegalAdvices (userLegalAdviceId: $legalIds)
                        }";

        /// <summary>
        /// Each entry of the array must be non-null, because the query declares `[String!]!`.
        /// </summary>
        public override object Variables => new { legalIds = AcceptedLegalIds };

        public AcceptUserLegalAdviceRequest(string[] legalIds)
        {
            AcceptedLegalIds = legalIds;
        }
    }
}
