/*
 * Handles login checks. InitInetUser loads the user through the user facade, caches it and sets
 * the franchisee flag, falling back to the cached copy when loading fails. CheckAuthAsync pings
 * the backend, and CheckResponse replaces the base response check for this service, accepting only
 * a 200 status.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Utils;
using Brarovo.Solrivik.Services;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Login Service to login, retrieve token, etc. Implements ILoginService
    /// </summary>
    public class LoginService : BaseQLService, ILoginService
    {
        readonly string PING = "/inetgeco/1/ping";

        public async Task<bool> InitInetUser()
        {
            Model.User user;
            try
            {
                // Each failure path throws so that control lands in the catch, which is the single
                // place the cached user is read.
                if (!await Facades.Get<IInetGecoUserService>().InitializeGecoUserAsync(false))
                {
                    throw new Exception();
                }

                var gecouser = Facades.Get<IInetGecoUserService>().OwnUser;
                user = gecouser.InetUser;

                if (user == null )
                {
                    throw new Exception();
                }
                if (user != null)
                {
                    // The franchisee flag is set from the fresh user, and the copy stored on the
                    // next line is what later failed calls read back.
                    Comun.Utils.Globals.Globals.IsFranchisee = user.IsFranchisee;
                    SecureStorageServiceUtil.SetData("login-data", user);
                    PreferencesServiceFacade.SetKey(PreferencesServiceFacade.Enviroment, PreferencesKeys.LOGIN_DATA, user);
                    MessagingCenter.Send(Application.Current, "MESSAGING_CENTER_UPDATE_AVATAR");
                }
            }
            catch
            {
                // The bare catch also takes exceptions from the storage and preference writes
                // above; returning true on this path only means a cached user existed.
                user = await SecureStorageServiceUtil.GetDataAsync("login-data");
                if (user != null)
                {
                    Comun.Utils.Globals.Globals.IsFranchisee = user.IsFranchisee;
                }
            }

            return user != null;
        }

        public async Task<bool> CheckAuthAsync()
        {
            try
            {
                var testURLStatus = $"{RouterUtils.GetBaseUrl()}{PING}";
                NativeLogService.WriteLog("App", $"-------- Authenticate: ping => {testURLStatus}");

               // Any exception, including those the disabled handlers would otherwise manage,
               // makes the check return false, and an empty body counts as failure too.
               var resultPing = await GetUrlAsync<string>(testURLStatus,
                    new ServiceConfiguration
                    {
                        AvoidAuthenticationHandling = true,
                        AvoidExceptionHandling = true,
                        AvoidBackendExceptionHandling = true
                    });

                return !string.IsNullOrEmpty(resultPing);
            }
            catch (Exception)
            {
                return false;
            }
        }

        protected override void CheckResponse(string payload, System.Net.Http.HttpResponseMessage response, string url = null)
        {
            // A 401 gets its own authentication exception. Every other status except 200, e.g. 201
            // or 204, is reported as a backend connection error with the localized message and the
            // GECO_CONNECTION_ERROR code.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw CreateAuthenticationException(response, url, payload);
            }

            if(response.StatusCode != HttpStatusCode.OK)
            {
                var responseError = new ResponseError()
                {
                    Error = Comun.Localization.TextResources.popup_description_error_backend_connection, Code = CodeError.GECO_CONNECTION_ERROR.ToString()
                };
                throw CreateGraphQLException(response, responseError, url, payload);
            }
           
        }

        protected override IDictionary<string, string> GetServiceHeaders()
        {
            return new Dictionary<string, string>
            {
                {
                    Comun.Utils.SiteHeadersGlobals.Name, Comun.Utils.SiteHeadersGlobals.InetValue
                }
            };
        }
    }
}
