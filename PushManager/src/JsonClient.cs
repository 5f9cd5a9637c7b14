/*
 * Wraps one HttpClient, set to a base address taken from the environment and to accept JSON, and
 * turns each GET, PUT, POST and DELETE reply into a typed result, a bool or an exception. The two
 * GET methods share one flow: an empty body is replaced by a small {"value":...} object chosen by
 * status, and a non-empty body is first read as an Error whose datatype decides whether to throw.
 * PUT and POST throw BadRequestException on 400, while DELETE reports any failure only as false.
 * The HttpClient lives as long as this object and is released by Dispose.
 */
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using PushManager.Data;
using PushManager.Exceptions;

namespace PushManager
{
    public class JsonClient : IDisposable
    {
        private bool disposed;
        private EnvironmentOfWork env;
        private HttpClient httpClient;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing false, as from the finalizer, the HttpClient is left alone, since it may
        /// already have been finalized.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    httpClient.Dispose();
                }
            }
            disposed = true;
        }

        ~JsonClient()
        {
            Dispose(false);
        }

        internal JsonClient(EnvironmentOfWork env)
        {
            this.env = env;
            httpClient = new HttpClient() { BaseAddress = Utils.GetBaseAddress(env) };
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        internal async Task<T> GetCustomAsync<T>(string resource) where T : new()
        {
            var response = await httpClient.GetAsync(resource).ConfigureAwait(false);
            // Non-success status codes do not throw here; the reply still goes on to the body
            // checks below, where an error body can raise a typed exception.
            if (response.IsSuccessStatusCode)
            {
                response.EnsureSuccessStatusCode();
            }

            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            // An empty body is replaced so the final deserialize has something to read; for
            // example an empty 200 reply read as object becomes a JObject with value true, and an
            // empty 404 reply one with value false.
            if (string.IsNullOrEmpty(content))
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    content = "{\"value\":true}";
                }
                else
                {
                    content = "{\"value\":false}";
                }
            }
            else
            {
                // Every non-empty body is parsed as Error first; a datatype of "error" or
                // "response" is raised as the exception ExceptionFactory builds from its code and
                // description, and any other datatype, or none, lets the body through to be read
                // as T.
                var errorJson = JsonConvert.DeserializeObject<Error>(content);
                if ("error".Equals(errorJson.datatype) || "response".Equals(errorJson.datatype))
                {
                    var exceptionFactory = new ExceptionFactory(errorJson.code, errorJson.description);
                    throw exceptionFactory.GetFactory();
                }
            }
            // Only this step differs from GetAsync: FixConverter nulls empty notification content
            // before the mapping to T.
            return JsonConvert.DeserializeObject<T>(content, new FixConverter<T>());
        }

        internal async Task<T> GetAsync<T>(string resource) where T : new()
        {
            var response = await httpClient.GetAsync(resource).ConfigureAwait(false);
            if (response.IsSuccessStatusCode)
            {
                response.EnsureSuccessStatusCode();
            }

            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(false);

            if (string.IsNullOrEmpty(content))
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    content = "{\"value\":true}";
                }
                else
                {
                    content = "{\"value\":false}";
                }
            }
            else
            {
                var errorJson = JsonConvert.DeserializeObject<Error>(content);
                if ("error".Equals(errorJson.datatype) || "response".Equals(errorJson.datatype))
                {
                    var exceptionFactory = new ExceptionFactory(errorJson.code, errorJson.description);
                    throw exceptionFactory.GetFactory();
                }
            }
            return JsonConvert.DeserializeObject<T>(content);
        }

        internal async Task<bool> PutAsync(string resource)
        {
            var result = false;

            using (HttpContent httpContent = new StringContent(string.Empty))
            {
                // StringContent defaults to a text/plain type, so the empty body is given an
                // explicit application/json type.
                httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                var response = await httpClient.PutAsync(resource, httpContent);
                if (response.IsSuccessStatusCode)
                {
                    response.EnsureSuccessStatusCode();
                }
                // 200 and 204 mean success, 400 throws BadRequestException, and every other code,
                // such as 404 or 500, returns false.
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                    case HttpStatusCode.NoContent:
                        result = true;
                        break;
                    case HttpStatusCode.BadRequest:
                        throw new BadRequestException();
                    default:
                        result = false;
                        break;
                }
            }
            return result;
        }

        internal async Task<T> PostAsync<T>(string resource, object dto) where T : new()
        {
            JsonSerializerSettings jsonSettings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore
            };
            // Null properties of the dto are left out of the JSON rather than sent as null.
            var dtoString = JsonConvert.SerializeObject(dto, Formatting.None, jsonSettings);

            using (HttpContent httpContent = new StringContent(dtoString, Encoding.UTF8, "application/json"))
            {
                httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                var response = await httpClient.PostAsync(resource, httpContent);

                if (response.IsSuccessStatusCode)
                {
                    response.EnsureSuccessStatusCode();
                }

                var content = await response.Content.ReadAsStringAsync();

                // Only 400 becomes an exception; 304 and any other code, success or not, fall
                // through and the body is parsed as T regardless.
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        break;
                    case HttpStatusCode.NotModified:
                        break;
                    case HttpStatusCode.BadRequest:
                        throw new BadRequestException();
                }
                
                return JsonConvert.DeserializeObject<T>(content);
            }
        }

        internal async Task<bool> DeleteAsync(string resource)
        {
                var result = false;

                // The continuation keeps only the status code, so the response body is never read.
                var response = await httpClient.DeleteAsync(resource).ContinueWith(p => p.Result.StatusCode);

                // Unlike PutAsync, a 400 or any other code besides 200 and 204 gives false instead
                // of throwing.
                switch (response)
                {
                    case HttpStatusCode.OK:
                    case HttpStatusCode.NoContent:
                        result = true;
                        break;
                }
                return result;
       
        }
    }
}
