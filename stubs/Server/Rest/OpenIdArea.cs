// Stand-in for the app's back-ends: the OpenID Connect token endpoint (configuration openId.url +
// openId.urlTokenAuth: 008 OpenIdService.Authenticate / AuthenticateRefreshToken). A form post
// with grant_type "password" (username, password of a seeded user) or "refresh_token" answers
// {access_token, id_token, refresh_token, token_type, expires_in, scope} from the token store;
// anything else answers 400 with an OAuth error {error, error_description}.

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;

namespace Solrivik.Server
{
    /// <summary>
    /// The client_id is only checked for being non-empty, and a missing one answers 401
    /// invalid_client. A refresh grant revokes the used refresh token before new ones are issued.
    /// The new refresh token lives 30 days, while expires_in reports Tokens.DefaultLife.
    /// </summary>
    public sealed class OpenIdArea : IArea
    {
        public void Endpoints(IEndpointRouteBuilder app)
        {
            app.MapPost("/oauth2/token", async (HttpContext http) =>
            {
                var args = await Rest.Args(http);
                if (string.IsNullOrEmpty(Json.Str(args["client_id"])))
                {
                    return Error("invalid_client", "Client authentication failed.", StatusCodes.Status401Unauthorized);
                }
                var tokens = http.Tokens();
                string userName;
                switch (Json.Str(args["grant_type"]))
                {
                    case "password":
                        userName = Json.Str(Users.Check(http.Store(), Json.Str(args["username"]), Json.Str(args["password"]))?["username"]);
                        if (userName == null)
                        {
                            return Error("invalid_grant", "Invalid user credentials.");
                        }
                        break;
                    case "refresh_token":
                        var refreshToken = Json.Str(args["refresh_token"]);
                        userName = tokens.UserOf(refreshToken, "refresh");
                        if (userName == null)
                        {
                            return Error("invalid_grant", "Invalid refresh token.");
                        }
                        tokens.Revoke(refreshToken);
                        break;
                    default:
                        return Error("unsupported_grant_type", "Unsupported grant type.");
                }
                return Rest.Json(new JObject
                {
                    ["access_token"] = tokens.Issue(userName),
                    ["id_token"] = tokens.Issue(userName, "id"),
                    ["refresh_token"] = tokens.Issue(userName, "refresh", TimeSpan.FromDays(30)),
                    ["token_type"] = "Bearer",
                    ["expires_in"] = (long)Tokens.DefaultLife.TotalSeconds,
                    ["scope"] = Json.Str(args["scope"]) ?? ""
                });
            });
        }

        private static IResult Error(string error, string description, int status = StatusCodes.Status400BadRequest) =>
            Rest.Json(new JObject { ["error"] = error, ["error_description"] = description }, status);
    }
}
