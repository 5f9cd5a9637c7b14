// Stand-in for the app's back-ends: what the app asks before anyone signs in. The app status
// (configuration general.staticKey + domain + general.appStatus: 012 AppStatusService), kept in
// the store document data/appStatus.json, and the country of the caller for the location detection
// (general.inetmobileKey + general.cn + language.urlLocationDetection: 008 LocationService), from
// the store document data/location.json.

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;

namespace Solrivik.Server
{
    public sealed class StartArea : IArea
    {
        public void Endpoints(IEndpointRouteBuilder app)
        {
            app.MapGet("/inet/app/status.json", (HttpContext http) =>
                Document(http, "appStatus"));

            app.MapGet("/api/location/country", (HttpContext http) =>
                Document(http, "location"));
        }

        private static IResult Document(HttpContext http, string name)
        {
            var document = http.Store().Document(name);
            return document == null ? Results.NotFound() : Rest.Json(document);
        }
    }
}
