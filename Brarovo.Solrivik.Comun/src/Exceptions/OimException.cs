/*
 * Backend exception for OIM errors. It keeps the status, OIM code, OIM message and request URI of
 * a failed call and adds them to the trace properties used for logging.
 */
using Brarovo.Solrivik.Comun.Model;

using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Exceptions
{
    public class OimException : BackendException
    {
		/// <summary>
		/// All three constructors overwrite these defaults, so they matter only if a new
		/// constructor skips an assignment.
		/// </summary>
		private string responseStatus = "0";
		private string oimCode = "";
		private string oimMessage = "";
		private string requestUri = "";
        public OimException(string responseStatus, string oimCode, string oimMessage, string requestUri)
			:base()
        {
            ResponseData = new ResponseOimError();
			this.responseStatus = responseStatus;
			this.oimCode = oimCode;
			this.oimMessage = oimMessage;
			this.requestUri = requestUri;
        }

		public OimException(OimException innerException, string responseStatus, string oimCode, string oimMessage, string requestUri)
		{
			ResponseData = innerException.ResponseData;
			this.responseStatus = responseStatus;
			this.oimCode = oimCode;
			this.oimMessage = oimMessage;
			this.requestUri = requestUri;
        }

        public OimException(ResponseOimError responseData, string responseStatus, string oimCode, string oimMessage, string requestUri)
        {
            // Unlike LiferayException, a null body is replaced with an empty ResponseOimError
            // rather than left as the base ResponseError.
            if (responseData != null)
            {
                ResponseData = responseData;
            }
			else 
			{
				ResponseData = new ResponseOimError();
			}

			this.responseStatus = responseStatus;
			this.oimCode = oimCode;
			this.oimMessage = oimMessage;
			this.requestUri = requestUri;
        }

		/// <summary>
		/// Adds four keys, each only if it is absent. For example, when TraceProperties already
		/// holds "url", requestUri is skipped while status, oimMessage and oimCode are still added.
		/// The dictionary is created once and kept on the exception.
		/// </summary>
		public override IDictionary<string, string> ToProperties()
		{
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
				TraceProperties.Add("url", requestUri);
			}
			

			
			if (!TraceProperties.ContainsKey("oimMessage"))
			{
				TraceProperties.Add("oimMessage", oimMessage);
			}
			if (!TraceProperties.ContainsKey("oimCode"))
			{
				TraceProperties.Add("oimCode", oimCode);
			}
			return TraceProperties;
		}
    }
}
