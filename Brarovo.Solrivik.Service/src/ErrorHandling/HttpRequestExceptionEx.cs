/*
 * Turns a failed HTTP response into an exception carrying the HTTP status and a numeric error
 * code. The constructor reads the response body as a JsonError, whose errors array holds Errors
 * entries, and takes the code from the first entry's extensions.
 */
using System.Net.Http;
using System.Net;
using Newtonsoft.Json;
using Brarovo.Solrivik.Service.Model;
using System;

namespace Brarovo.Solrivik.Service.ErrorHandling
{
    public class HttpWebException : Exception
    {
        public HttpStatusCode StatusCode { get; private set; }
        public int Code { get; private set; }
        public HttpWebException(HttpResponseMessage response)
        {
            var responseResult = new HttpResponse(response)
            {
                ContentPath = "errorDto"
            };
            var contentObject = responseResult.DeserializeContent<JsonError>();
            // StatusCode comes straight from the response, so it is set even when the body yields
            // no usable code.
            StatusCode = response.StatusCode;
            // Reads only the first entry of the errors array. A missing or empty array, or an entry
            // without extensions, leaves Code at 0.
            Code = contentObject?.Errors != null && contentObject.Errors.Length > 0
                ? contentObject.Errors[0]?.Extensions?.ErrorCode ?? 0
                : 0;
        }
    }
    public class JsonError
    {
        [JsonProperty("errors")]
        public Errors[] Errors { get; set; }
    }

    public class Errors
    {
        [JsonProperty("extensions")]
        public ErrorExtensions Extensions { get; set; }
    }
}
