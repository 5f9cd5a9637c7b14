/*
 * Wraps an OpenID error response in a backend exception. Either constructor fills ResponseData and
 * the four private fields, and ToProperties later exposes those fields as trace properties.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using System.Collections.Generic;
using System.Linq;

namespace Brarovo.Solrivik.Comun.Exceptions
{
    public class OpenIdException : BackendException
    {
        private string requestUri;
        private string openIdCode;
        private string openIdMessage;
        private string responseStatus = "0";

		public OpenIdException(string responseStatus, string openIdCode, string openIdMessage, string requestUri)
			: base()
		{
			// The code and message are also copied into ResponseData, so generic handlers can show
			// them.
			ResponseData = new ResponseError()
			{
				Code = openIdCode,
				Message = openIdMessage
			};

			// Unlike the other constructor, this one leaves Error unset in ResponseData.
			this.responseStatus = responseStatus;
			this.openIdCode = openIdCode;
			this.openIdMessage = openIdMessage;
			this.requestUri = requestUri;
		}

        public OpenIdException(ResponseOpenIdError responseData, string responseStatus, string requestUri)
        {
            // Several codes are joined with commas, so 50126 and 50053 become "50126,50053"; with
            // none, 1014 is used. A null responseData throws here.
            var code = responseData.ErrorCodes.IsNotNullOrEmpty()
                ? string.Join(",", responseData.ErrorCodes)
                : Utils.CodeError.OPENID_ERROR.ToString();

			ResponseData = new ResponseError()
			{
                Error = responseData.Error,
                Code = code,
                Message = responseData.ErrorDescription
            };

			this.responseStatus = responseStatus;
            // Read back from ResponseData so the trace fields carry the joined or fallback code,
            // matching what the response reports.
            openIdCode = ResponseData.Code;
            openIdMessage = ResponseData.Message;
            this.requestUri = requestUri;
        }

		/// <summary>
		/// Adds status, url, openIdMessage and openIdCode without overwriting existing keys.
		/// </summary>
		public override IDictionary<string, string> ToProperties()
		{
			// The dictionary is created on first use; one already set elsewhere is reused, so its
			// existing entries also reach the result.
			if (TraceProperties == null)
			{
				TraceProperties = new Dictionary<string, string>();
			}

            if (!TraceProperties.ContainsKey("status"))
            {
				TraceProperties.Add("status", responseStatus);
			}

            if (!TraceProperties.ContainsKey("url"))
            {
				// A null URI is stored as a null value, which Dictionary accepts; only keys must
				// be non-null.
				TraceProperties.Add("url", requestUri);
			}

            if (!TraceProperties.ContainsKey("openIdMessage"))
            {
                TraceProperties.Add("openIdMessage", openIdMessage);
			}

            if (!TraceProperties.ContainsKey("openIdCode"))
            {
                TraceProperties.Add("openIdCode", openIdCode);
			}

			// Returns the stored dictionary itself, so a second call adds nothing new, and a
			// caller's edits change the exception's state.
			return TraceProperties;
		}
    }
}
