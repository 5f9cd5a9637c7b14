/*
 * Wraps one HttpClient aimed at the push server and turns its JSON responses into typed results or
 * exceptions for PushManager. The base address comes from PushManager.BaseAddress when that is
 * set, else from Utils.GetBaseAddress(env), and is fixed once the client is built. The two GET
 * methods read the body, throw the exception built by ExceptionFactory when the body's datatype is
 * "error" or "response", and substitute a small {"value":...} object for an empty body. PUT, POST
 * and DELETE report their outcome mainly through the status code instead.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using GarroRia.Plugin.PushNotification.Data;
using GarroRia.Plugin.PushNotification.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace GarroRia.Plugin.PushNotification
{
    public class JsonClient : IDisposable
    {
        #region Dispose

        /// <summary>
        /// Set by either Dispose path; it keeps the HttpClient from being disposed twice.
        /// </summary>
        private bool disposed;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose releases the HttpClient; the finalizer route just sets the
            // flag, and later calls do nothing more.
            if (!disposed && disposing)
            {
                httpClient.Dispose();
            }

            disposed = true;
        }

        ~JsonClient()
        {
            Dispose(false);
        }

        #endregion Dispose

        #region Properties

        private EnvironmentOfWork env;

        /// <summary>
        /// Created in the constructor and owned by this instance; released by Dispose(true).
        /// </summary>
        private HttpClient httpClient;

        #endregion Properties

        #region Constructors

        internal JsonClient(EnvironmentOfWork env)
        {
            this.env = env;

            httpClient = new HttpClient
            {
                BaseAddress = PushManager.BaseAddress ?? Utils.GetBaseAddress(env)
            };
            // Accept is cleared and then set to JSON, so each request sent by this client asks for
            // application/json.
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        #endregion Constructors

        #region HTTP METHODS

        /// <summary>
        /// Same flow as GetAsync, except that the final deserialization into T runs with
        /// FixConverter&lt;T&gt;; PushManager uses it for inbox and notification types that carry a
        /// generic payload.
        /// </summary>
        internal async Task<T> GetCustomAsync<T>(string resource) where T : new()
        {
            var response = await httpClient.GetAsync(resource).ConfigureAwait(continueOnCapturedContext: false);

            if (response.IsSuccessStatusCode)
            {
                response.EnsureSuccessStatusCode();
            }

            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: false);

            if (string.IsNullOrEmpty(content))
            {
                content = response.StatusCode == System.Net.HttpStatusCode.OK ? "{\"value\":true}" : "{\"value\":false}";
            }
            else
            {
                // A non-empty body is first read as Data.Error; when its datatype is "error" or
                // "response", the exception built from its code and description is thrown instead
                // of returning T.
                var error = JsonConvert.DeserializeObject<Data.Error>(content);

                if ("error".Equals(error.datatype) || "response".Equals(error.datatype))
                {
                    throw new ExceptionFactory(error.code, error.description).GetFactory();
                }
            }

            // Any other body is deserialized into T whatever the status code was.
            return JsonConvert.DeserializeObject<T>(content,
                new JsonConverter[] { new FixConverter<T>() });
        }

        internal async Task<T> GetAsync<T>(string resource) where T : new()
        {
            var response = await httpClient.GetAsync(resource).ConfigureAwait(continueOnCapturedContext: false);

            if (response.IsSuccessStatusCode)
            {
                response.EnsureSuccessStatusCode();
            }

            var content = await response.Content.ReadAsStringAsync().ConfigureAwait(continueOnCapturedContext: false);

            if (string.IsNullOrEmpty(content))
            {
                content = response.StatusCode == System.Net.HttpStatusCode.OK ? "{\"value\":true}" : "{\"value\":false}";
            }
            else
            {
                var error = JsonConvert.DeserializeObject<Data.Error>(content);

                if ("error".Equals(error.datatype) || "response".Equals(error.datatype))
                {
                    throw new ExceptionFactory(error.code, error.description).GetFactory();
                }
            }

            // Any body that is not an error payload is deserialized into T, whatever the status
            // code was.
            return JsonConvert.DeserializeObject<T>(content);
        }

        /// <summary>
        /// Sends an empty JSON body. 200 or 204 gives true, 400 throws BadRequestException, and any
        /// other status returns false.
        /// </summary>
        internal async Task<bool> PutAsync(string resource)
        {
            bool result = false;

            using (var httpContent = new StringContent(string.Empty))
            {
                httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                var response = await httpClient.PutAsync(resource, httpContent);

                if (response.IsSuccessStatusCode)
                {
                    response.EnsureSuccessStatusCode();
                }

                if (response.StatusCode == System.Net.HttpStatusCode.OK || response.StatusCode == System.Net.HttpStatusCode.NoContent)
                {
                    result = true;
                }
                else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                {
                    throw new BadRequestException();
                }
            }

            return result;
        }

        internal async Task<T> PostAsync<T>(string resource, Object dto) where T : new()
        {
            // Fix object content.
            var content = JsonConvert.SerializeObject(dto, Formatting.None,
                new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

            using (var httpContent = new StringContent(content, Encoding.UTF8, "application/json"))
            {
                httpContent.Headers.ContentType = new MediaTypeHeaderValue("application/json");
                var response = await httpClient.PostAsync(resource, httpContent);

                if (response.IsSuccessStatusCode)
                {
                    response.EnsureSuccessStatusCode();
                }

                // Fix response.
                content = await response.Content.ReadAsStringAsync();

                if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                {
                    throw new BadRequestException();
                }

                return JsonConvert.DeserializeObject<T>(content);
            }
        }

        /// <summary>
        /// Only the status code matters here: 200 or 204 gives true, and anything else, such as 400
        /// or 404, gives false without throwing.
        /// </summary>
        internal async Task<bool> DeleteAsync(string resource)
        {
            bool result = false;
            // ContinueWith reduces the finished response to its StatusCode, so the body is never
            // read.
            var response = await httpClient.DeleteAsync(resource).ContinueWith((p) => { return p.Result.StatusCode; });

            if (response == System.Net.HttpStatusCode.OK || response == System.Net.HttpStatusCode.NoContent)
            {
                result = true;
            }

            return result;
        }

        #endregion HTTP METHODS
    }
}
