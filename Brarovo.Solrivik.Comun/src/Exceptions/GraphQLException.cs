/*
 * Backend exception for GraphQL errors. The body is stored as given, so a null body leaves
 * ResponseData null.
 */
using Brarovo.Solrivik.Comun.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace Brarovo.Solrivik.Comun.Exceptions
{
    public class GraphQLException : BackendException
    {
        public GraphQLException(ResponseError responseError)
        {
            ResponseData = responseError;
        }
    }
}
