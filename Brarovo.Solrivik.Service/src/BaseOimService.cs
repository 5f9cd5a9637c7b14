/*
 * Checks each back-end reply and turns any status other than 200 into an OimException.
 * CheckResponse tries to parse the body as a ResponseOimError and hands the result to
 * CreateOimException. That method uses the parsed details when there are any, and otherwise falls
 * back to a fixed connection error. In both cases the exception carries trace properties for later
 * tracking: class, method, url, response and payload, plus the user name when one is known.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Every status other than 200 is turned into an OimException; there is no special case for
    /// 401.
    /// </summary>
    public class BaseOimService : BaseServiceDecorator
    {
        /// <summary>
        /// url defaults to null, so the url trace entry is null when a caller leaves it out.
        /// </summary>
        protected override void CheckResponse(string payload, HttpResponseMessage response, string url = null)
        {
            if (response.StatusCode != HttpStatusCode.OK)
            {
                ResponseOimError error = null;
                // Throwing from finally means a body that fails to parse still ends in
                // CreateOimException with error left null, and the parse exception is dropped.
                try
                {
                    error = Newtonsoft.Json.JsonConvert.DeserializeObject<ResponseOimError>(payload);
                }
                finally
                {
                    throw CreateOimException(error, response, url, payload);
                }
            }
        }

        private OimException CreateOimException(ResponseOimError oimError, HttpResponseMessage response, string url, string payload)
        {
            OimException exception = null;
            if (oimError != null)
            {
                // Code and message come from the body, and the status name is passed alongside
                // them.
                exception = new OimException(oimError, response.StatusCode.ToString(), oimError?.Code, oimError?.Message, response.RequestMessage?.RequestUri?.AbsolutePath);
            }
            else
            {
                // Fallback with the fixed code 1001 and the generic back-end connection text.
                exception = new OimException(response.StatusCode.ToString(), null, null, response.RequestMessage?.RequestUri?.AbsolutePath)
                {
                    CodeError = CodeError.OIM_NO_CONNECTION_ERROR
                };
                exception.ResponseData.Code = CodeError.OIM_NO_CONNECTION_ERROR.ToString();
                exception.ResponseData.Message = TextResources.popup_description_error_backend_connection;
            }

            // The message entry reads exception.Message, so this dictionary can only be built once
            // the exception exists.
            var properties = new Dictionary<string, string>()
            {
                { "class", nameof(BaseOimService) },
                { "method", nameof(CheckResponse) },
                { "exception", nameof(OimException) },
                { "message", exception.Message },
                { "url", url },
                { "response", response?.ToString() },
                { "payload", payload }
            };
            // The user name is recorded only when present.
            if (CredentialsService.Username != null)
            {
                properties.Add("username", CredentialsService.Username);
            }

            exception.TraceProperties = properties;
            return exception;
        }
    }
}
