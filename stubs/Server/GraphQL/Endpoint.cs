// Stand-in for the app's back-ends: the GraphQL endpoint over HTTP. POST {query, operationName,
// variables} as JSON (variables may also come as a JSON string), POST application/graphql with
// the query as the body, or GET ?query=&operationName=&variables=<json>. Answers
// {"data": ..., "errors": [...]}; a wrong or expired Authorization, or a resolver needing a user
// when nobody is signed in, gets 401.

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    public static class GraphQLEndpoint
    {
        /// <summary>The path the server answers GraphQL on by default.</summary>
        public const string DefaultPath = "/graphql";

        /// <summary>Answers GraphQL requests on the pattern (areas may add more paths).</summary>
        public static IEndpointConventionBuilder MapGraphQL(this IEndpointRouteBuilder app, string pattern) =>
            app.MapMethods(pattern, new[] { HttpMethods.Get, HttpMethods.Post }, (RequestDelegate)(async http => await (await Handle(http)).ExecuteAsync(http)));

        private static async Task<IResult> Handle(HttpContext http)
        {
            string query, operationName;
            JToken variables;
            try
            {
                if (HttpMethods.IsGet(http.Request.Method))
                {
                    query = http.Request.Query["query"];
                    operationName = http.Request.Query["operationName"];
                    string text = http.Request.Query["variables"];
                    variables = string.IsNullOrWhiteSpace(text) ? null : Json.Parse(text);
                }
                else
                {
                    var body = await new StreamReader(http.Request.Body).ReadToEndAsync();
                    if ((http.Request.ContentType ?? "").Contains("application/graphql", StringComparison.OrdinalIgnoreCase))
                    {
                        query = body;
                        operationName = http.Request.Query["operationName"];
                        variables = null;
                    }
                    else
                    {
                        var request = Json.Parse(body) as JObject ?? throw new FormatException("The body must be a JSON object.");
                        query = Json.Str(request["query"]);
                        operationName = Json.Str(request["operationName"]);
                        variables = request["variables"];
                    }
                }
            }
            catch (Exception e) when (e is FormatException || e is Newtonsoft.Json.JsonException)
            {
                return Rest.Json(Rest.Errors($"Malformed request: {e.Message}"), StatusCodes.Status400BadRequest);
            }

            var caller = http.Caller();
            if (caller.Invalid)
            {
                throw new UnauthorizedException();
            }
            var schema = http.RequestServices.GetRequiredService<Schema>();
            var store = http.RequestServices.GetRequiredService<Store>();
            return Rest.Json(Executor.Run(schema, store, caller, query, operationName, variables));
        }
    }
}
