// Stand-in for the app's back-ends: the user services of OIM on the INET host (012 LoginOimService:
// POST /api/user/{userName}/authenticate with the password as {"value": ...}). The seeded user
// and password answer {valid, userValid}; anything else answers 401 with an OIM error
// {error, message} (the same for an unknown user and a wrong password).

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    public sealed class OimArea : IArea
    {
        public void Endpoints(IEndpointRouteBuilder app)
        {
            app.MapPost("/api/user/{userName}/authenticate", async (HttpContext http, string userName) =>
            {
                var body = await Rest.Body(http);
                var password = body is JObject value ? Json.Str(value["value"]) : null;
                if (Users.Check(http.Store(), userName, password) == null)
                {
                    return Rest.Json(new JObject
                    {
                        ["error"] = "INVALID_CREDENTIALS",
                        ["message"] = "Invalid user or password."
                    }, StatusCodes.Status401Unauthorized);
                }
                return Rest.Json(new JObject { ["valid"] = true, ["userValid"] = true });
            });
        }
    }
}
