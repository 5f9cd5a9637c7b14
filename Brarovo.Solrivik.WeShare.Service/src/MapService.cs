/*
 * Requests driving directions between two places with its own HttpClient call instead of the
 * inherited GetAsync. The directions path comes from the Tablon configuration, and origin and
 * destination are filled into a query pattern. The JSON body is then deserialized straight into
 * Directions.
 */
using System.Linq.Expressions;
using System.Net.Http;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.WeShare.Service
{
    public class MapService : WeShareBaseService, IMapService
    {
        readonly string STATIC_DIRECTION_MAP_FILTER = "origin={originValue}&destination={destinationValue}";
        public async Task<Directions> GetRouteMap(string origin, string destination, ServiceConfiguration serviceConfiguration = null)
        {
            var url = ConfigurationFacade.Configuration.Tablon["urlDirections"] as string;

            var fullUrl = $"{RouterUtils.GetBaseUrl()}{url}";

            // The lambdas' parameter names match the {originValue} and {destinationValue}
            // placeholders in the pattern.
            var filter = STATIC_DIRECTION_MAP_FILTER.FormatWith(originValue => origin,
                                                destinationValue => destination);

            // EscapeUriString encodes characters such as spaces but leaves reserved characters
            // such as & and = as they are, so those pass through inside origin or destination as
            // written.
            var urlEncoded = System.Uri.EscapeUriString(fullUrl + filter);

            var http = new HttpClient();
            var request = new HttpRequestMessage(HttpMethod.Get, urlEncoded);

            if (Globals.IsOpenAMoAuth)
            {
                request.Headers.Add(System.Net.HttpRequestHeader.Authorization.ToString(), CredentialsService.AuthenticationBearerHeaderValue?.ToString());
            }
            else
            {
                request.Headers.Add(System.Net.HttpRequestHeader.Authorization.ToString(), CredentialsService.AuthenticationBasicHeaderValue?.ToString());
            }

            var response = await http.SendAsync(request);

            var result = await response.Content.ReadAsStringAsync();
            return JsonConvert.DeserializeObject<Directions>(result);
        }

    }
}
