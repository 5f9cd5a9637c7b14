  /*
   * Uploads a JPEG image in two steps. First it posts the image's metadata to the configured
   * signed-URL endpoint, then it PUTs the bytes to the returned URL with matching metadata
   * headers. The asset id from the first step is returned only when the upload succeeds; otherwise
   * the result is an empty string. Application, service account, visibility and tenant come from
   * configuration and are read again for the upload headers, so both steps describe the asset the
   * same way. SignedUrlRespose maps the first step's JSON reply.
   */
  using System.Net.Http;
  using System.Threading.Tasks;
  using Brarovo.Solrivik.BoostTheChange.Service.Model;
  using Brarovo.Solrivik.Comun.Services;
  using Brarovo.Solrivik.Comun.Utils;
  using Newtonsoft.Json;
  
  namespace Brarovo.Solrivik.BoostTheChange.Service.Services
  {
      public class AmandaImageService : BCBaseService, IAmandaImageService
      {
          private readonly string SIGNED_URL_URL = "/v2/signedUrl";
          private readonly string HEADER_LENGTH_RANGE = "x-goog-content-length-range";
          private readonly string HEADER_SERVICE_ACCOUNT = "x-goog-meta-sa";
          private readonly string HEADER_ASSET_ID = "x-goog-meta-assetid";
          private readonly string HEADER_OG_ASSET_NAME = "x-goog-meta-originalassetname";
          private readonly string HEADER_VISIBILITY = "x-goog-meta-visibility";
          private readonly string HEADER_TENANT = "x-goog-meta-tenant";
          private readonly string HEADER_APPLICATION = "x-goog-meta-application";
          private readonly string HEADER_VERSION = "x-goog-meta-version";
           
          public async Task<string> CreateImage(byte[] imageBytes)
          {
              //Get signed url
              var amandaBaseUrl = ConfigurationFacade.Configuration.BoostTheChange["amandaBaseUrl"].ToString();
              var mimeType = MimeType.GetMimeTypeJpg();
              // The name is MediaFile_1_ followed by the current Unix timestamp and the JPEG
              // extension. It is passed both to the signing request and to the upload header, so
              // the two must stay equal.
              var imageName = $"MediaFile_1_{GenericUtils.GetTimestampUnix()}{MimeType.GetExtensionByMimeType(mimeType)}";
              // ContentLength is the exact byte count. The upload below declares the same count in
              // its length-range header, so the byte array must not change between the two steps.
              var amandaSignedUrl = new AmandaSignedUrl()
              {
                  Optimize = false,
                  Application = ConfigurationFacade.Configuration.BoostTheChange["amandaApplication"].ToString(),
                  ContentType = mimeType,
                  ContentLength = imageBytes.Length,
                  OriginalAssetName = imageName,
                  ServiceAccount = ConfigurationFacade.Configuration.BoostTheChange["amandaServiceAccount"].ToString(),
                  Visibility = ConfigurationFacade.Configuration.BoostTheChange["amandaVisibility"].ToString(),
                  Tenant = ConfigurationFacade.Configuration.BoostTheChange["amandaTenant"].ToString()
              };
              var signedUrlResponse = await PostJsonAsync<SignedUrlRespose>(amandaBaseUrl + SIGNED_URL_URL, amandaSignedUrl, new System.Collections.Generic.Dictionary<string, string>(), new  ServiceConfiguration
              {
                  RetryModal = false,
                  RetryToast = false,
                  AvoidPopupException = true,
                  OAuthInet = false
              });

              // Only a non-success status from the PUT becomes an empty string. An exception
              // thrown by the PUT itself propagates to the caller.
              if(await PutImageToSignedUrl(signedUrlResponse, imageBytes, imageName))
              {
                  // The 200 millisecond pause happens only after a successful upload, before the
                  // id is handed back.
                  await Task.Delay(200);
                  return signedUrlResponse.AssetId;
              }

              return string.Empty;
          }

          private async Task<bool> PutImageToSignedUrl(SignedUrlRespose signedUrlResponse, byte[] imageBytes, string imageName)
          {
              // A fresh HttpClient per call means the metadata headers, added as default headers,
              // apply to this one upload only.
              using (var httpClient = new HttpClient())
              {
                  using (var byteArrayContent = new ByteArrayContent(imageBytes))
                  {
                      byteArrayContent.Headers.Add("Content-Type", MimeType.GetMimeTypeJpg());
              
                      // Both ends of the range are the byte count, so 48213 bytes gives
                      // 48213,48213.
                      httpClient.DefaultRequestHeaders.Add(HEADER_LENGTH_RANGE, string.Format("{0},{1}", imageBytes.Length, imageBytes.Length));
                      httpClient.DefaultRequestHeaders.Add(HEADER_SERVICE_ACCOUNT, ConfigurationFacade.Configuration.BoostTheChange["amandaServiceAccount"].ToString());
                      // The asset id and name repeat the values from the signing step, so the
                      // stored object matches the asset that was signed.
                      httpClient.DefaultRequestHeaders.Add(HEADER_ASSET_ID, signedUrlResponse.AssetId);
                      httpClient.DefaultRequestHeaders.Add(HEADER_OG_ASSET_NAME, imageName);
                      httpClient.DefaultRequestHeaders.Add(HEADER_VISIBILITY, ConfigurationFacade.Configuration.BoostTheChange["amandaVisibility"].ToString());
                      httpClient.DefaultRequestHeaders.Add(HEADER_TENANT, ConfigurationFacade.Configuration.BoostTheChange["amandaTenant"].ToString());
                      httpClient.DefaultRequestHeaders.Add(HEADER_APPLICATION, ConfigurationFacade.Configuration.BoostTheChange["amandaApplication"].ToString());
                      httpClient.DefaultRequestHeaders.Add(HEADER_VERSION, ConfigurationFacade.Configuration.BoostTheChange["amandaVersion"].ToString());
                      
                      // Only the status code decides the result; the response body is never read.
                      return (await httpClient.PutAsync(signedUrlResponse.Url, byteArrayContent)).IsSuccessStatusCode;
                  }
              }
          }
      }
  
      /// <summary>
      /// Deserialized from the signing step's reply. AssetId is the value CreateImage returns, and
      /// Url is the PUT target.
      /// </summary>
      public class SignedUrlRespose
      {
          [JsonProperty("url")]
          public string Url { get; set; }
          [JsonProperty("assetId")]
          public string AssetId { get; set; }
      }
  }
