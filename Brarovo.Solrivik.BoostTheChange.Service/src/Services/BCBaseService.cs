  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Net;
  using System.Net.Http;
  using Brarovo.Solrivik.Comun.Exceptions;
  using Brarovo.Solrivik.Comun.Model;
  using Brarovo.Solrivik.Comun.Services;
  using Brarovo.Solrivik.Comun.Utils;
  using Newtonsoft.Json;
  
  namespace Brarovo.Solrivik.BoostTheChange.Service.Services
  {
    public abstract class BCBaseService : BaseServiceDecorator
    {
        protected override string PrepareUrl(string urlPattern, Dictionary<string, string> parameters = null)
        {
            var endpoint = RouterUtils.GetEndpointBoostTheChange();
            // Null and empty dictionaries both count as having no parameters.
            var hasParameters = parameters != null && parameters.Count > 0;
            var baseUrl = new Uri(endpoint);

            if (!string.IsNullOrWhiteSpace(urlPattern))
            {
                baseUrl = baseUrl.Append(urlPattern);
            }

            var url = baseUrl.AbsoluteUri;
            if (urlPattern != null && urlPattern.Contains("https://"))
            {
                url = urlPattern;
            }

            if (hasParameters)
            {
                // Only the values are escaped; keys are used as they are. For example, offset 0
                // and a category of a b give offset=0&category=a%20b.
                return url + "?" + string.Join("&", parameters.Select(p => p.Key + "=" + Uri.EscapeDataString(p.Value)));
            }

            return url;
        }

        protected override void CheckResponse(string payload, HttpResponseMessage response, string url)
        {
            // Only 200 passes. Any other status throws, including other success codes such as 204.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                ResponseBoostTheChangeError responseError = null;

                // The throw sits in finally, so it runs whether or not the body parses. If parsing
                // fails, responseError stays null and the thrown exception takes the place of the
                // parse error.
                try
                {
                    responseError = JsonConvert.DeserializeObject<ResponseBoostTheChangeError>(payload);
                }
                finally
                {
                    throw CreateBoostTheChangeException(responseError, response, url, payload);
                }
            }
        }

        private BoostTheChangeException CreateBoostTheChangeException(ResponseBoostTheChangeError boostTheChangeError,
                                                        HttpResponseMessage response, string url, string payload)
        {
            BoostTheChangeException exception;
            // A parsed error body supplies the exception's details; without one, the code falls
            // back to 1040. Status holds the status code's enum name, so a 404 gives NotFound.
            if (boostTheChangeError != null)
            {
                exception = new BoostTheChangeException(boostTheChangeError)
                {
                    Status = response.StatusCode.ToString()
                };
            }
            else
            {
                exception = new BoostTheChangeException
                {
                    CodeError = 1040,
                    Status = response.StatusCode.ToString()
                };
            }

            var tags = new Dictionary<string, string>
            {
                {"class", nameof(BCBaseService)},
                {"method", nameof(CheckResponse)},
                {"exception", nameof(BoostTheChangeException)},
                {"url", url},
                {"response", response?.ToString()},
                {"payload", payload}
            };
  
            if (CredentialsService.Username != null)
                tags.Add("username", CredentialsService.Username);
            exception.TraceProperties = tags;

            return exception;
        }

        /// <summary>
        /// The module flag uses BoostTheChangeValue as the header name with the value true, whereas
        /// the GraphQL base sends it as the value of the Name header. Accept-Language is read anew
        /// on each call.
        /// </summary>
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            return new Dictionary<string, string>
            {
                { SiteHeadersGlobals.BoostTheChangeValue, "true" }
                ,{ "Accept-Language", LocalizeService.GetLanguage() }
            };
        }
    }
  }
