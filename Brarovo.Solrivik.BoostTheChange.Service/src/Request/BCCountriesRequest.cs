/*
 * Builds a GraphQL query for the countries list, asking only for each country's name and id. It
 * overrides only Query, so Variables comes from the GraphQLRequest base.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.BoostTheChange.Service.Request
{
    public class BCCountriesRequest : GraphQLRequest
    {
        public override string Query
        {
            get
            {
                return @"{
                           countries{
  	                         name
                             countryId
                           }
                         }";
            }
        }

        public BCCountriesRequest()
        {
        }
    }
}
