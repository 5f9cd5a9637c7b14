/*
 * Backend exception for OpenAM errors that keeps the response status, the OpenAM code and message,
 * the request URI and the response headers, and copies the first four into trace properties. Each
 * constructor fills a different subset of these values.
 */
using System.Collections.Generic;
using System.Net.Http.Headers;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Comun.Exceptions
{
    public class OpenAMException : BackendException
    {
        public string ResponseStatus { get; set; } = "0";
        public string OpenAMCode { get; set; }

        public string OpenAMMessage { get; set; }

        public HttpResponseHeaders Headers { get; set; }

        private string requestUri;

        public OpenAMException(string responseStatus, string openAMCode, string openAMMessage, string requestUri, HttpResponseHeaders headers)
        {
            ResponseData = new ResponseError() { Code = openAMCode, Message = openAMMessage };
            ResponseStatus = responseStatus;
            OpenAMCode = openAMCode;
            OpenAMMessage = openAMMessage;
            this.requestUri = requestUri;
            Headers = headers;
        }

        /// <summary>
        /// Sets only ResponseData, and only when it is non-null; ResponseStatus stays "0", and the
        /// code, message, URI and headers stay null.
        /// </summary>
        public OpenAMException(ResponseOpenAMError responseData)
        {
            if (responseData != null)
            {
                ResponseData = responseData;
            }
        }
        
        /// <summary>
        /// responseData must be non-null, since its Code and Message are read straight away.
        /// </summary>
        public OpenAMException(ResponseOpenAMError responseData, string responseStatus, string requestUri, HttpResponseHeaders headers)
        {
            ResponseData = responseData;
            ResponseStatus = responseStatus;
            OpenAMCode = ResponseData.Code;
            OpenAMMessage = ResponseData.Message;
            this.requestUri = requestUri;
            Headers = headers;
        }

        /// <summary>
        /// Adds status, url, openAMMessage and openAMCode only when each key is missing, keeping
        /// earlier entries. Null values are stored as they are: after the single-argument
        /// constructor, for example, the code and message entries are null.
        /// </summary>
        public override IDictionary<string, string> ToProperties()
        {
            if (TraceProperties == null)
            {
                TraceProperties = new Dictionary<string, string>();
            }

            if (!TraceProperties.ContainsKey("status"))
            {
                TraceProperties.Add("status", ResponseStatus);
            }

            if (!TraceProperties.ContainsKey("url"))
            {
                TraceProperties.Add("url", requestUri);
            }

            if (!TraceProperties.ContainsKey("openAMMessage"))
            {
                TraceProperties.Add("openAMMessage", OpenAMMessage);
            }

            if (!TraceProperties.ContainsKey("openAMCode"))
            {
                TraceProperties.Add("openAMCode", OpenAMCode);
            }

            return TraceProperties;
        }
    }
}
