/*
 * Builds the mutation that marks a list of legal advice ids as accepted, sending the array as the
 * legalIds list variable; the mutation asks for no fields back.
 */
using Brarovo.Solrivik.Comun.Model;
using System;

namespace Brarovo.Solrivik.InStories.Service.Request
{
    public class InStoriesAcceptUserLegalAdviceRequest : GraphQLRequest
    {
        #region Properties
        public string[] AcceptedLegalIds { get; set; }

        public override string Query => @"mutation($legalIds:[String!]!)
                        {
                         userAcceptsLegalAdvices (userLegalAdviceId: $legalIds)
                        }";

        public override object Variables =>
            new
            {
                legalIds=AcceptedLegalIds
            };
        #endregion

        #region Constructor
        public InStoriesAcceptUserLegalAdviceRequest(string[] legalIds)
        {
            // Stores the caller's array reference, so later changes to that array show up in
            // Variables.
            AcceptedLegalIds = legalIds;
        }
        #endregion
    }
}
