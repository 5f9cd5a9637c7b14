// Stand-in for the app's back-ends: helpers for the plain HTTP (REST) endpoints that areas map
// in IArea.Endpoints with minimal APIs. Every request already holds the store's Gate, and an
// UnauthorizedException thrown by a handler is answered 401.
//
//     app.MapGet("/api/user/{userName}", (HttpContext http, string userName) =>
//         Rest.Json(Users.Public(Users.Find(http.Store(), userName))));
//     app.MapPost("/api/thing", async (HttpContext http) => { var args = await Rest.Args(http); ... return Rest.Json(...); });
// Use lambdas like these: a method group of type Task<IResult> (HttpContext) would be taken as a
// RequestDelegate and its result dropped.

using System.Text;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    public static class Rest
    {
        /// <summary>A JSON answer (Newtonsoft, dates and names as stored).</summary>
        public static IResult Json(JToken value, int status = StatusCodes.Status200OK) =>
            Results.Content(value == null ? "null" : value.ToString(Formatting.None), "application/json; charset=utf-8", Encoding.UTF8, status);

        /// <summary>A JSON answer from any object.</summary>
        public static IResult Json(object value, int status = StatusCodes.Status200OK) =>
            Json(value == null ? null : value as JToken ?? JToken.FromObject(value), status);

        /// <summary>A GraphQL-style error body {"errors":[{"message"}]}.</summary>
        public static JObject Errors(string message) =>
            new JObject { ["errors"] = new JArray(new JObject { ["message"] = message }) };

        /// <summary>
        /// The request's arguments in one object: the query string, then the form fields or the JSON
        /// object body (a later source wins over an earlier one for the same name).
        /// </summary>
        public static async Task<JObject> Args(HttpContext http)
        {
            var args = new JObject();
            foreach (var pair in http.Request.Query)
            {
                args[pair.Key] = pair.Value.ToString();
            }
            if (http.Request.HasFormContentType)
            {
                var form = await http.Request.ReadFormAsync();
                foreach (var pair in form)
                {
                    args[pair.Key] = pair.Value.ToString();
                }
            }
            else if (http.Request.ContentLength != 0 && !HttpMethods.IsGet(http.Request.Method))
            {
                var text = await new StreamReader(http.Request.Body).ReadToEndAsync();
                if (!string.IsNullOrWhiteSpace(text) && Server.Json.Parse(text) is JObject body)
                {
                    args.Merge(body, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
                }
            }
            return args;
        }

        /// <summary>The JSON body of the request (null when empty).</summary>
        public static async Task<JToken> Body(HttpContext http)
        {
            var text = await new StreamReader(http.Request.Body).ReadToEndAsync();
            return string.IsNullOrWhiteSpace(text) ? null : Server.Json.Parse(text);
        }

        public static Store Store(this HttpContext http) => http.RequestServices.GetRequiredService<Store>();

        public static Tokens Tokens(this HttpContext http) => http.RequestServices.GetRequiredService<Tokens>();
    }
}
