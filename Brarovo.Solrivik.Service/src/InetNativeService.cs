/*
 * Exposes raw HTTP calls to arbitrary URLs: form-encoded posts from a JSON object or from a ready
 * string, JSON posts, and string GETs. Each builds a configuration that turns off the base
 * service's exception handling, popups and retries, so results come back unfiltered. The methods
 * are not async, so their catch blocks see only exceptions thrown before the task is returned; a
 * task that faults later reaches the awaiting caller.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Service
{
    public class InetNativeService : BaseService, IInetNativeService
    {
        public Task<HttpResponseMessage> ExecutePostWwwUrlFormEncoded(string url, object data)
        {
            try
            {
                // The data argument must be a string holding a flat JSON object, e.g. {"a":"1"}
                // becomes a dictionary with key a and value 1; any other type fails the cast and
                // ends in the 500 response.
                var dataReference = JsonConvert.DeserializeObject<Dictionary<string, string>>((string) data);
                return PostAsyncForms<HttpResponseMessage>(url, dataReference, new ServiceConfiguration { AvoidExceptionHandling = true, AvoidPopupException = true , AvoidBackendExceptionHandling = true, RetryModal = false, RetryToast = false});
            }
            catch (Exception)
            {
                // A synthetic 500 response is returned so callers can check the status code
                // instead of catching.
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.InternalServerError));
            }
        }

        public Task<HttpResponseMessage> ExecutePostWwwUrlFormEncodedFromString(string url, string data)
        {
            try
            {
                return PostAsyncFormsFromString<HttpResponseMessage>(url, data,
                    new ServiceConfiguration
                    {
                        AvoidExceptionHandling = true,
                        AvoidPopupException= true,
                        AvoidBackendExceptionHandling=true,
                        RetryModal = false,
                        RetryToast = false
                    });
            }
            catch (Exception)
            {
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.InternalServerError));
            }
        }

        public Task<HttpResponseMessage> ExecutePostJson(string url, string data)
        {
            try
            {
                return PostJsonAsync<HttpResponseMessage>(url, data, null, new ServiceConfiguration
                {
                    AvoidExceptionHandling = true,
                    AvoidPopupException = true,
                    AvoidBackendExceptionHandling = true,
                    RetryModal = false,
                    RetryToast = false
                });
            }
            catch (Exception)
            {
                return Task.FromResult(new HttpResponseMessage(HttpStatusCode.InternalServerError));
            }
        }
        
        public Task<string> ExecuteGetForString(string url)
        {
            try
            {
                return GetUrlAsync<string>(url, new ServiceConfiguration
                {
                    AvoidExceptionHandling = true,
                    AvoidPopupException= true,
                    AvoidBackendExceptionHandling=true,
                    RetryModal = false,
                    RetryToast = false
                });
            }
            catch (Exception)
            {
                // The GET variant signals a synchronous failure with an empty string rather than a
                // response object.
                return Task.FromResult(string.Empty);
            }
        }
    }
}
