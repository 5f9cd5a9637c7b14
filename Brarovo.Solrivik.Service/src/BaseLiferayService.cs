/*
 * Adds Liferay-specific URL building and response checking on top of BaseServiceDecorator.
 * PrepareUrl joins the configured Liferay base URL with an endpoint path and an escaped query
 * string. CheckResponse turns every non-200 reply into an exception: a 401 becomes an
 * AuthenticationException, and anything else becomes a LiferayException that carries the parsed
 * Liferay error when the body can be read. Both exceptions carry trace properties holding the URL,
 * response, payload and, when known, the username.
 */
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;

namespace Brarovo.Solrivik.Service
{
	public abstract class BaseLiferayService : BaseServiceDecorator
	{
		/// <summary>
		/// Error codes set on the thrown exceptions: 1007 for 401 replies, and 1008 for other
		/// failures whose body yields no Liferay error.
		/// </summary>
		private const int UNAUTHORIZED_CODE = 1007;
		private const int BACKEND_ERROR_CODE = 1008;

		protected override string PrepareUrl(string urlPattern, Dictionary<string, string> parameters = null)
		{
            string scheme = RouterUtils.GetBaseUrlLiferay();
            bool hasParameters = parameters != null && parameters.Count > 0;

            Uri absUri = new Uri(scheme);
            if (!string.IsNullOrWhiteSpace(urlPattern))
            {
                absUri = absUri.Append(urlPattern);
            }
            string absoluteUri = $"{absUri.AbsoluteUri}";
            if (hasParameters)
            {
                // Keys are written as given and only values are escaped, so a value "a b" becomes
                // "a%20b". With no parameters, the URL is returned without a question mark.
                return absoluteUri + "?" + string.Join("&", parameters.Select(x => x.Key + "=" + Uri.EscapeDataString(x.Value)));
            }

            return absoluteUri;
		}

		protected override void CheckResponse(string payload, HttpResponseMessage response, string url)
		{

            // Checked before the general non-200 branch so that a 401 never becomes a
            // LiferayException.
            if ((int)response.StatusCode == 401)
            {
                throw CreateAuthenticationException(response, url, payload);
            }

            // Only 200 passes; other success codes such as 201 or 204 still throw.
            if (response.StatusCode != HttpStatusCode.OK)
            {
                ResponseLiferayError liferayError = null;

                // The throw in finally runs whether or not deserialization succeeds. A body that
                // is not valid JSON therefore still ends in a LiferayException built with a null
                // error, which replaces the JSON exception.
                try
                {
                    liferayError = JsonConvert.DeserializeObject<ResponseLiferayError>(payload);
                }
                finally
                {
                    var ex = CreateLiferayException(liferayError, response, url, payload);
                    throw ex;
                }
			}
					
		}
		
		private AuthenticationException CreateAuthenticationException(HttpResponseMessage response, string url, string payload)
		{
			var httpResponseJson = new ResponseError
			{
				Error = TextResources.popup_description_noAuthError,
				Code = UNAUTHORIZED_CODE.ToString()
			};
			var errorParams = new Dictionary<string, string> {
				{ "class", "BaseLiferayService" },
				{ "method", "CheckResponse" },
				{ "exception", "AuthenticationException" },
				{ "url", url },
				{ "response", response != null ? response.ToString() : null },
				{ "payload", payload }
			};
			if (CredentialsService.Username != null)
				errorParams.Add("username", CredentialsService.Username);

			var ex = new AuthenticationException();
			ex.CodeError = UNAUTHORIZED_CODE;
			ex.ResponseData = httpResponseJson;
			ex.TraceProperties = errorParams;
			return ex;
		}

		private LiferayException CreateLiferayException(ResponseLiferayError liferayError, HttpResponseMessage response, string url, string payload)
		{
			LiferayException ex = null;
			// A parsed Liferay error supplies its own code. Otherwise the status name goes to the
			// constructor, the code is set to 1008, and the user-facing message is the generic
			// backend-connection text.
			if (liferayError != null)
			{
				ex = new LiferayException(liferayError, liferayError.Code, response.RequestMessage?.RequestUri?.AbsolutePath);
			}
			else
			{
				ex = new LiferayException(response.StatusCode.ToString(), response.RequestMessage?.RequestUri?.AbsolutePath)
				{
					CodeError = BACKEND_ERROR_CODE
				};
				ex.ResponseData.Code = BACKEND_ERROR_CODE.ToString();
				ex.ResponseData.Message = TextResources.popup_description_error_backend_connection;
			}

			var errorParams = new Dictionary<string, string> {
				{ "class", "BaseLiferayService" },
				{ "method", "CheckResponse" },
				{ "exception", "LiferayException" },
				{ "message", ex.Message},
				{ "url", url },
				{ "response", response != null ? response.ToString() : null },
				{ "payload", payload }
			};
			if (CredentialsService.Username != null)
				errorParams.Add("username", CredentialsService.Username);
			ex.TraceProperties = errorParams;

			return ex;
		}
	}
}
