  /*
   * Adapts the shared GraphQL service base to this module. Requests go to the GraphQL base URL
   * with an optional path appended, and headers carry the module's site header plus an admin scope
   * flag. CheckResponse turns a 401 into an AuthenticationException before it reads the body.
   * Otherwise it throws the first coded error as a GraphQLException and reports every non-coded
   * error to the tracker without throwing. Both exception builders attach the same trace tags, and
   * add the username when one is set.
   */
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Net;
  using System.Net.Http;
  using Brarovo.Solrivik.Comun.Exceptions;
  using Brarovo.Solrivik.Comun.Localization;
  using Brarovo.Solrivik.Comun.Model;
  using Brarovo.Solrivik.Comun.Services;
  using Brarovo.Solrivik.Comun.Utils;
  using Brarovo.Solrivik.Services;
  using Newtonsoft.Json;
  
  namespace Brarovo.Solrivik.BoostTheChange.Service
  {
  	public abstract class BCBaseServiceQL : BaseServiceGraphQL
  	{
  		/// <summary>
  		/// The parameters argument is ignored. The result is the GraphQL base with urlPattern
  		/// appended, so an empty or whitespace pattern, as BCExploreService passes, yields the base
  		/// URL itself.
  		/// </summary>
  		protected override string PrepareUrl(string urlPattern, Dictionary<string, string> parameters = null) {
  			var baseUrl = new Uri(RouterUtils.GetBaseUrlGraphQL());
  
  			if (!string.IsNullOrWhiteSpace(urlPattern))
  			{
  				baseUrl = baseUrl.Append(urlPattern);
  			}
  
  			return baseUrl.AbsoluteUri;
  		}
  
  		protected override void CheckResponse(string payload, HttpResponseMessage response, string url = null)
  		{
  			// This check runs before parsing, so a 401 never reaches the GraphQL error handling
  			// and its body is only kept as a trace tag.
  			if (response.StatusCode == HttpStatusCode.Unauthorized)
  			{
  				throw CreateAuthenticationException(response, url, payload);
  			}
  
  			ResponseError responseError;
  			// Any exception in parsing or in tracking, including malformed JSON, is replaced by a
  			// generic backend connection error with code 1011, which is then thrown below.
  			try
  			{
                  GraphQLResponse gqlResp = JsonConvert.DeserializeObject<GraphQLResponse>(payload);
  		        var errors = gqlResp?.ExtractErrors();
                  // Only the first coded error is thrown. Any further coded errors in the same
                  // response are neither thrown nor tracked, because TrackNonCodedErrors skips
                  // coded ones.
                  responseError = errors?.FirstOrDefault(e => e.IsCodedError);
  		        TrackNonCodedErrors(payload, response, url, errors);
  			}
  			catch
  			{
  				responseError = new ResponseError { Error = TextResources.popup_description_error_backend_connection, Code = 1011.ToString() };
  			}
  
  			// A null here means the payload held no coded error, so the response passes.
  			if (responseError != null)
  			{
  				throw CreateGraphQLException(response, responseError, url, payload);
  			}
  		}
       
  		private AuthenticationException CreateAuthenticationException(HttpResponseMessage response, string url, string payload)
  		{
  			var error = new ResponseError
  			{
  				Error = TextResources.popup_description_noAuthError,
  				Code = 1010.ToString()
  			};
  			var tags = new Dictionary<string, string>
  			{
  				{"class", nameof(BCBaseServiceQL)},
  				{"method", nameof(CheckResponse)},
  				{"exception", nameof(AuthenticationException)},
  				{"url", url},
  				{"response", response.ToString()},
  				{"payload", payload}
  			};
  
  			// The username tag is added only when one is set, so calls without a user leave the
  			// key out.
  			if (CredentialsService.Username != null)
  				tags.Add("username", CredentialsService.Username);
  
  			return new AuthenticationException
  			{
  				CodeError = 1010,
  				ResponseData = error,
  				TraceProperties = tags
  			};
  		}
  
  		private GraphQLException CreateGraphQLException(HttpResponseMessage response, ResponseError error, string url, string payload)
  		{
  			var exception = new GraphQLException(error);
  			var tags = new Dictionary<string, string>
  			{
  				{"class", nameof(BCBaseServiceQL)},
  				{"method", nameof(CheckResponse)},
  				{"exception", nameof(GraphQLException)},
  				{"url", url},
  				{"response", response.ToString()},
  				{"payload", payload}
  			};
  
  			if (CredentialsService.Username != null)
  				tags.Add("username", CredentialsService.Username);
  
  			exception.TraceProperties = tags;
  
  			return exception;
  		}
  
  		/// <summary>
  		/// Each non-coded error becomes a GraphQLException that is sent to the tracker but never
  		/// thrown, so these errors do not stop the call.
  		/// </summary>
  		private void TrackNonCodedErrors(string payload, HttpResponseMessage response, string url, IList<ResponseGraphQLError> errors)
  		{
  		    foreach(var gqlRespError in errors.Where(e => !e.IsCodedError))
  		    {
  				var gqlException = CreateGraphQLException(response, gqlRespError, url, payload);
                  Tracker.TrackError(new ErrorTrace(gqlException, gqlException.ToProperties()));
  		    }
  		}
  
        protected override IDictionary<string, string> GetServiceHeaders()
        {
            var headers = new Dictionary<string, string> {{SiteHeadersGlobals.Name, SiteHeadersGlobals.BoostTheChangeValue}};
            var profile = Facades.Get<IInetGecoUserService>().AdminProfile;
            // The admin scope header is sent only when an admin profile exists and is enabled.
            // Subclasses that override this method, such as BCIdeaService and BCOnboardingService,
            // drop both the header and this check.
            if (profile != null && profile.IsEnabled) headers.Add(SiteHeadersGlobals.AdminScope, "true");
            return headers;
        }
  	}
  }
