/*
 * Fetches only the id and activatedSitesId of the me root field, in a parameterless query with no
 * variables.
 */
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class OwnGecouserActivatedSitesRequest : GraphQLRequest
    {
        public override string Query => @"{
                          me {
                            id
                            activatedSitesId
                          }}";
    }
}
