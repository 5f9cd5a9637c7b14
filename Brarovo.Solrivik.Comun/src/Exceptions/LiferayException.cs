/*
 * Backend exception that also keeps the HTTP status and request URI of a failed call and merges
 * them into the trace properties used for logging.
 */
using Brarovo.Solrivik.Comun.Model;
using System.Collections.Generic;

namespace Brarovo.Solrivik.Comun.Exceptions
{
    public class LiferayException : BackendException
    {
		private string responseStatus = "0";
		private string requestUri = "";
			
        public LiferayException(string responseStatus, string requestUri)
			:base()
        {
            ResponseData = new ResponseLiferayError();
			this.responseStatus = responseStatus;
			this.requestUri = requestUri;
        }

        public LiferayException(LiferayException innerException, string responseStatus, string requestUri)
        {
            ResponseData = innerException.ResponseData;
			this.responseStatus = responseStatus;
			this.requestUri = requestUri;
        }

        public LiferayException(ResponseLiferayError responseData, string responseStatus, string requestUri)
        {
            // A null body keeps the plain ResponseError set by the implicitly called parameterless
            // base constructor.
            if (responseData != null)
            {
                ResponseData = responseData;
            }
			this.responseStatus = responseStatus;
			this.requestUri = requestUri;
        }

		/// <summary>
		/// Creates TraceProperties on first use and stores it on the exception. It then adds
		/// "status" and "url" only when they are missing, so values a caller put there first win
		/// and repeated calls return the same dictionary.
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
			
			return TraceProperties;
		}
    }
}
