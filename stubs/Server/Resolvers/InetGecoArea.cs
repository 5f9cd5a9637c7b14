// Stand-in for the app's back-ends: the INET GraphQL back-end ("inetgeco") on the paths the app calls
// (configuration general.inetgeco.urlGraphQL and public.urlGraphQL) and its session check
// (012 LoginService.CheckAuthAsync: GET /inetgeco/1/ping).

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Solrivik.Server
{
    public sealed class InetGecoArea : IArea
    {
        public const string GraphQLPath = "/inetgeco/1/graphql";
        public const string PublicGraphQLPath = "/inetgeco/1/public/graphql";

        public void Endpoints(IEndpointRouteBuilder app)
        {
            app.MapGraphQL(GraphQLPath);
            app.MapGraphQL(PublicGraphQLPath);

            // The signed-in caller's name; 401 without a valid session.
            app.MapGet("/inetgeco/1/ping", (HttpContext http) =>
                Results.Text(Json.Str(http.Caller().RequireUser()["username"]), "text/plain"));
        }
    }
}
