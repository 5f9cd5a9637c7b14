/*
 * Backend exception that records the HTTP status and request URI of a failed call and exposes them
 * as trace properties.
 */
using System.Collections.Generic;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Comun.Exceptions
{
    public class GenericException : BackendException
    {
        /// <summary>
        /// Each constructor replaces this "0" default.
        /// </summary>
        private string responseStatus = "0";
        private string requestUri = "";

        public GenericException(string responseStatus, string requestUri)
        {
            ResponseData = new ResponseError();
            this.responseStatus = responseStatus;
            this.requestUri = requestUri;
        }

        public GenericException(GenericException innerException, string responseStatus, string requestUri)
        {
            ResponseData = innerException.ResponseData;
            this.responseStatus = responseStatus;
            this.requestUri = requestUri;
        }

        public GenericException(ResponseError responseData, string responseStatus, string requestUri)
        {
            // A null responseData leaves ResponseData as the base class sets it.
            if (responseData != null)
            {
                ResponseData = responseData;
            }
            this.responseStatus = responseStatus;
            this.requestUri = requestUri;
        }

        public override IDictionary<string, string> ToProperties()
        {
            if (TraceProperties == null)
            {
                TraceProperties = new Dictionary<string, string>();
            }

            // Keys are added only when absent, so values already in TraceProperties win and
            // repeated calls do not throw. Example: a first call with status "404" adds status and
            // url, and a second call returns the same dictionary unchanged.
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
