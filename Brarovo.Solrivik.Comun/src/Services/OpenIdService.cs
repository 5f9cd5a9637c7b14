/*
 * Obtains and stores OpenID Connect tokens. Authenticate posts a password grant and
 * AuthenticateRefreshToken posts a refresh-token grant; both send form data built from UserOpenId
 * to the configured token URL. SaveCredentialsOpenId copies a token response into
 * CredentialsService along with an absolute expiry time, and HasExpiredAccessToken compares the
 * current time with that stored expiry. UpdateAuthenticateRefreshToken runs the refresh request
 * and then the save.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Akavache;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Brarovo.Solrivik.Comun.Services
{
    public class OpenIdService : BaseServiceOpenId, IOpenIdService
    {
        public Task<CredentialsOpenId> Authenticate()
        {
            
            // Client id, scope and grant type come from the OpenId configuration section; username
            // and password are read from CredentialsService as they stand when the call is made.
            var userOpenId = new UserOpenId
            {
                ClientId = ConfigurationFacade.Configuration.OpenId["clientId"].ToString(),
                Scope = ConfigurationFacade.Configuration.OpenId["scope"].ToString(),
                Username = CredentialsService.UsernameOpenId,
                Password = CredentialsService.Password,
                GrantType = ConfigurationFacade.Configuration.OpenId["grantTypePass"].ToString()
            };

            // The task is returned without awaiting, so a failed request surfaces at the caller's
            // await; this call sets every Avoid flag and turns retries and BasicAuthInet off.
            return PostAsync<CredentialsOpenId>(ConfigurationFacade.Configuration.OpenId["urlTokenAuth"].ToString(),
                                                    userOpenId.ToDictionary(),
                                                    new ServiceConfiguration
                                                    {
                                                        AvoidAuthenticationHandling = true,
                                                        AvoidExceptionHandling = true,
                                                        AvoidPopupException = true,
                                                        AvoidBackendExceptionHandling = true,
                                                        RetryModal = false,
                                                        RetryToast = false,
                                                        BasicAuthInet = false
                                                    });
        }


        public Task<CredentialsOpenId> AuthenticateRefreshToken()
        {

            // Sends the refresh token currently held by CredentialsService, so something must
            // already have stored one, for example SaveCredentialsOpenId.
            var userOpenId = new UserOpenId
            {
                ClientId = ConfigurationFacade.Configuration.OpenId["clientId"].ToString(),
                Scope = ConfigurationFacade.Configuration.OpenId["scope"].ToString(),
                GrantType = ConfigurationFacade.Configuration.OpenId["grantTypeRefreshToken"].ToString(),
                RefreshToken = CredentialsService.RefreshToken
            };

            return PostAsync<CredentialsOpenId>(ConfigurationFacade.Configuration.OpenId["urlTokenAuth"].ToString(),
                                                    userOpenId.ToDictionary(),
                                                    new ServiceConfiguration
                                                    {
                                                        AvoidAuthenticationHandling = true,
                                                        AvoidExceptionHandling = true,
                                                        AvoidPopupException = true,
                                                        AvoidBackendExceptionHandling = true,
                                                        RetryModal = false,
                                                        RetryToast = false,
                                                        BasicAuthInet = false
                                                    });
        }

        public async Task UpdateAuthenticateRefreshToken()
        {
            // The refresh response overwrites all three tokens, the refresh token included.
            SaveCredentialsOpenId(await AuthenticateRefreshToken());
        }

        public void SaveCredentialsOpenId(CredentialsOpenId credentialsOpenId)
        {
            CredentialsService.AccessToken = credentialsOpenId.AccessToken;
            CredentialsService.IdToken = credentialsOpenId.IdToken;
            CredentialsService.RefreshToken = credentialsOpenId.RefreshToken;

            double tiempoActualInMiliseconds;
            var currentTiem = DateTime.Now;
            currentTiem = currentTiem.ToUniversalTime();
            // ExpiresIn is taken as seconds and added to the current UTC time; for ExpiresIn 3600
            // the stored value is the timestamp one hour from now, in whatever unit
            // DateTimeToUnixTimestamp returns.
            tiempoActualInMiliseconds = currentTiem.AddSeconds(credentialsOpenId.ExpiresIn ).DateTimeToUnixTimestamp();

            // Written in the current culture's number format, which matches the culture-dependent
            // double.TryParse in HasExpiredAccessToken.
            CredentialsService.ExpiresInToken = tiempoActualInMiliseconds.ToString();
        }

        public bool HasExpiredAccessToken()
        {
            if (CredentialsService.HasAccessToken())
            {
                double expire;
                // A missing or unparsable stored value leaves expire at 0, which is then converted
                // as is.
                double.TryParse(CredentialsService.ExpiresInToken, out expire);
                var expireDateTime = expire.UnixTimestampToDateTime();
                // True only once the current UTC time is strictly later than the stored expiry;
                // with no access token the method returns false.
                return DateTime.Compare(DateTime.Now.ToUniversalTime(), expireDateTime) > 0;
            }

            return false;
        }
    }
}
