/*
 * Base class for the Tablon services that sets how URLs are built and responses checked.
 * PrepareUrl appends a path and an escaped query to the Tablon base URL. CheckResponse turns any
 * non-200 response into a TablonException with trace properties and hands 200 responses to
 * RouterUtils.InsertTokenTablon.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Services;
using System;
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;
using System.Linq;
using System.Net.Http;
using System.Net;

namespace Brarovo.Solrivik.Tablon.Service
{
	public abstract class TablonBaseService : BaseServiceDecorator
	{
		/// <summary>
		/// Prepares the URL.
		/// </summary>
		/// <returns>The URL.</returns>
		/// <param name="urlPattern">URL pattern.</param>
		/// <param name="parameters">Parameters.</param>
		protected override string PrepareUrl(string urlPattern, Dictionary<string, string> parameters = null)
		{
			var baseUrl = RouterUtils.GetBaseUrlTablon();

			// Null and empty dictionaries are treated alike, and neither adds a "?".
			var hasParameters = parameters != null && parameters.Count > 0;

			var uri = new Uri(baseUrl);
			if (!string.IsNullOrWhiteSpace(urlPattern))
			{
				uri = uri.Append(urlPattern);
			}
			string url = uri.AbsoluteUri;
			if (hasParameters)
			{
				// Only values are escaped, not keys, and a null value makes Uri.EscapeDataString
				// throw; for example, comment "a b" and language "es" append
				// ?comment=a%20b&language=es, in the dictionary's enumeration order.
				return url + "?" + string.Join("&", parameters.Select(x => x.Key + "=" + Uri.EscapeDataString(x.Value)));
			}
			return url;
		}

		/// <summary>
		/// Checks the response.
		/// </summary>
		/// <param name="payload">Payload.</param>
		/// <param name="response">Response.</param>
		/// <param name="url">URL.</param>
		protected override void CheckResponse(string payload, HttpResponseMessage response, string url = null)
		{
			// Only 200 passes; other success codes such as 201 or 204 also throw.
			if (response.StatusCode != HttpStatusCode.OK)
			{
				ResponseTablonError tablonError = null;
				try
				{
					tablonError = JsonConvert.DeserializeObject<ResponseTablonError>(payload);
				}
				finally
				{
					// Because the throw sits in finally, a payload that fails to parse still ends
					// in a TablonException built with tablonError null, and the parse error itself
					// is discarded.
					throw CreateTablonException(tablonError, response, url, payload);
				}
			}
			RouterUtils.InsertTokenTablon(response);
		}

		private TablonException CreateTablonException(ResponseTablonError tablonError, HttpResponseMessage response, string url, string payload)
		{
			TablonException exception = null;

			if (tablonError != null)
			{
				exception = new TablonException(tablonError);
			}
			else
			{
				exception = new TablonException();
			}

			var properties = new Dictionary<string, string>
			{
				{ "class", "TablonBaseService" },
				{ "method", "CheckResponse" },
				{ "exception", "TablonException" },
				{ "message", exception.Message },
				{ "url", url },
				{ "response", response != null ? response.ToString() : null },
				{ "payload", payload }
			};

			if (CredentialsService.Username != null)
			{
				properties.Add("username", CredentialsService.Username);
			}

			exception.TraceProperties = properties;

			return exception;
		}
	}
}
