using GarroRia.Plugin.Pkpass.Model;
using GarroRia.Plugin.Pkpass.Resources;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace GarroRia.Plugin.Pkpass.Services
{
    /// <summary>
    /// Talks to the issuer web service of one pass. Every URL is the pass's WebServiceURL plus a
    /// fixed path.
    /// </summary>
    internal class PassBookRest
    {
        readonly HttpClient client;
        string DeviceLibraryIdentifier { get; }
        string WebServiceUrl { get; }
        string PassTypeIdentifier { get; }
        string SerialNumber { get; }
        string AuthenticationToken { get; }

        public PassBookRest(PassBook passBook, string deviceId)
        {
            DeviceLibraryIdentifier = deviceId;
            WebServiceUrl = passBook.WebServiceURL;
            PassTypeIdentifier = passBook.PassTypeIdentifier;
            SerialNumber = passBook.SerialNumber;
            AuthenticationToken = passBook.AuthenticationToken;
            // Each instance owns its own HttpClient. When Configuration.Handler is set, all
            // requests go through that handler.
            client = Configuration.Handler == null ? new HttpClient() : new HttpClient(Configuration.Handler);
        }

        public void Register(string pushToken)
        {
            // Runs the async call on the thread pool and blocks until it ends. A failure surfaces
            // as an AggregateException from Wait.
            Task.Run(() => RegisterAsync(pushToken)).Wait();
        }

        void SetAuthorization()
        {
            // Replaces the header on every call, using the AndroidPass scheme with the pass token.
            client.DefaultRequestHeaders.Authorization =
                new AuthenticationHeaderValue("AndroidPass", AuthenticationToken);
        }

        /*
         * Registration
         * To register a device to receive PassKit push notifications with respect to a pass, web service should implement an endpoint at:
         * POST /v1/devices/<deviceLibraryIdentifier>/registrations/<passTypeIdentifier>/<serialNumber>
         * 
         * HTTP Headers
         * Authorization
         * AndroidPass <authenticationToken>
         * 
         * Parameters
         * <deviceLibraryIdentifier>
         * A device-generated identifier, included in the URL to scope the request to just those passes associated specifically with a designated device.
         * 
         * <passTypeIdentifier>
         * The pass’s type, as indicated by its passTypeIdentifier key.
         * 
         * <serialNumber>
         * The pass’s serial number, as indicated by its serialNumber key.
         * 
         * JSON Payload
         * The only key is pushToken, whose value is the push token used to send your pass a notification.
         * 
         * If the serial number is already registered for this device, return HTTP status 200.
         * If registration succeeds, return HTTP status 201.
         * Otherwise, return the appropriate error code, such as 401 for an authorization token mismatch.
         */
        public async Task RegisterAsync(string pushToken)
        {
            var payload = new Dictionary<string, string> { { "pushToken", pushToken } };
            var json = JsonConvert.SerializeObject(payload);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            SetAuthorization();
            // This is added to the client's default headers, so later requests from this instance
            // also send it.
            client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", "PassWallet/Android");
            var response = await client.PostAsync(WebServiceUrl + "/v1/devices/" + DeviceLibraryIdentifier + "/registrations/" + PassTypeIdentifier + "/" + SerialNumber, content).ConfigureAwait(false);
            // Status 200 means the pass was already registered and 201 means it is newly
            // registered. Both count as success.
            if (response.StatusCode != HttpStatusCode.OK && response.StatusCode != HttpStatusCode.Created)
            {
                throw new InvalidOperationException("Error resgistering " + response.StatusCode);
            }
        }

        /*
         * Getting the Updatable Passes for a Device
         * To allow devices to find updated passes, web service should implement an endpoint at:
         * GET /v1/devices/<deviceLibraryIdentifier>/registrations/<passTypeIdentifier>?passesUpdatedSince=<tag>
         * passesUpdatedSince is an optional parameter
         */
        public DeviceUpdates GetSerialNumbers(string tag)
        {
            Task<DeviceUpdates> task = Task.Run(() => GetSerialNumbersAsync(tag));
            task.Wait();
            return task.Result;
        }

        public async Task<DeviceUpdates> GetSerialNumbersAsync(string tag)
        {
            DeviceUpdates deviceUpdates = null;
            // Any failure in the request or in parsing returns null instead of throwing, so
            // callers must check for null.
            try
            {
                SetAuthorization();
                // A null or empty tag asks for all serial numbers. For example, tag "42" becomes
                // "?passesUpdatedSince=42".
                string query = string.IsNullOrEmpty(tag) ? string.Empty : "?passesUpdatedSince=" + tag;
                string uri = WebServiceUrl + "/v1/devices/" + DeviceLibraryIdentifier + "/registrations/" + PassTypeIdentifier + query;
                var response = await client.GetAsync(uri).ConfigureAwait(false);
                // The status code is not checked here. An error body that is not valid JSON ends
                // in the catch and returns null.
                var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                deviceUpdates = JsonConvert.DeserializeObject<DeviceUpdates>(json);
            }
            catch (Exception)
            {}
            return deviceUpdates;
        }

       /// <summary>
       /// The serial number is passed in, so one instance can download any pass of the same type.
       /// </summary>
       public Stream GetLatestVersion(string serialNumber)
        {
            Task<Stream> task = Task.Run(() => GetLatestVersionAsync(serialNumber));
            task.Wait();
            return task.Result;
        }

        /*
         * Getting the Latest Version of a Pass
         * To allow devices to request the updated versions of passes, web service should implement an endpoint at:
         * GET /v1/passes/<passTypeIdentifier>/<serialNumber> 
         * It returns the latest version of the signed pass.
         * 
         * <passTypeIdentifier>The identifier from the pass’s passTypeIdentifier key.
         * <serialNumber> The identifier from the pass’s serialNumber key.
         * 
         */
        public async Task<Stream> GetLatestVersionAsync(string serialNumber)
        {
            SetAuthorization();
            var content =
                await client.GetByteArrayAsync(WebServiceUrl + "/v1/passes/" + PassTypeIdentifier + "/" + serialNumber).ConfigureAwait(false);
            // The stream starts at position 0, ready for the caller to read.
            return new MemoryStream(content);
        }

        public void Unregister()
        {
            Task.Run(UnregisterAsync).Wait();
        }

        /*
         * Unregistration
         * To unregister a device to stop receiving pass push notifications with respect to a pass, web service should implement an endpoint at:
         * DELETE /v1/devices/<deviceLibraryIdentifier>/registrations/<passTypeIdentifier>/<serialNumber>
         * 
         * HTTP Headers
         * Authorization
         * AndroidPass <authenticationToken>
         * 
         * Parameters
         * <deviceLibraryIdentifier>
         * A device-generated identifier, included in the URL to scope the request to just those passes associated specifically with a designated device.
         * 
         * <passTypeIdentifier>
         * The pass’s type, as indicated by its passTypeIdentifier key.
         * 
         * <serialNumber>
         * The pass’s serial number, as indicated by its serialNumber key.
         * 
         * If the registration succeeds, return HTTP status 200. Otherwise, return the appropriate error code, such as 401 for an authorization token mismatch.
         */
        public async Task UnregisterAsync()
        {
            SetAuthorization();
            var response = await client.DeleteAsync(WebServiceUrl + "/v1/devices/" + DeviceLibraryIdentifier + "/registrations/" + PassTypeIdentifier + "/" + SerialNumber).ConfigureAwait(false);
            // Any status outside the 2xx range throws an HttpRequestException.
            response.EnsureSuccessStatusCode();
        }

    }
}
