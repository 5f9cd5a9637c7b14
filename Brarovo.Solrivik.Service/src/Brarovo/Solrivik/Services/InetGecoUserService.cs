/*
 * Holds the signed-in user's GECO profile and admin flag for the rest of the app.
 * InitializeGecoUserAsync and ReloadGecoUserAsync both rebuild AdminProfile from a per-user
 * preference, fetch the user, store it in secure storage and read it back, so OwnUser is the
 * stored copy. Only initialization uses the cached user and syncs the app language. AdminProfile
 * stays null until one of them has run.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Services
{
    public class AdminProfile : ObservableObject
    {
        private bool isEnabled;

        public bool IsEnabled
        {
            // SetProperty stores the value through the observable base so that bound views can
            // react to the change.
            get => isEnabled; set => SetProperty(ref isEnabled, value);
        }
    }

    public class InetGecoUserService : IInetGecoUserService
    {
        private readonly IGecoUserService _gecoUserService = DependencyService.Get<IGecoUserService>();

        public AdminProfile AdminProfile { get; private set; }

        public GecoUser OwnUser
        {
            get;
            set;
        }

        /// <summary>
        /// False when no login data is stored or the stored data has no franchisee flag.
        /// </summary>
        public bool IsFranchiseeUser => SecureStorageServiceUtil.GetDataAsync("login-data").Result?.IsFranchisee ?? false;

        public bool IsCandidateUser => PreferencesServiceFacade.GetKey<bool>(PreferencesServiceFacade.Enviroment, PreferencesKeys.LOGIN_USER_CANDIDATE);

        public async Task<bool> InitializeGecoUserAsync(bool invalidateCache = false)
        {
            if (invalidateCache)
            {
                OwnUser = null;
            }

            // An already loaded user short-circuits the call with true, so a fresh fetch needs
            // invalidateCache.
            if (OwnUser != null)
            {
                return true;
            }

            AdminProfile = new AdminProfile() { IsEnabled = PreferencesServiceFacade.GetKey<bool>(PreferencesServiceFacade.FromUser(CredentialsService.Username), PreferencesKeys.PROFILE_IS_ADMIN) };
            GecoUser gecoUser = await _gecoUserService.GetOwnGecoUserAsync();
            await SecureStorageServiceUtil.SetGecoData("inet-geco-user-data", gecoUser);
            gecoUser = await SecureStorageServiceUtil.GetGecoDataAsync("inet-geco-user-data");
            OwnUser = gecoUser;
            // The device locale is converted to the stored form, so es-ES becomes es_ES. A
            // differing language is updated both locally and through the user service.
            string locale = LocalizeService.GetLocale().Replace('-', '_');
            if (OwnUser != null && locale != OwnUser.AppLanguage)
            {
                OwnUser.AppLanguage = locale;
                await _gecoUserService.SetAppLanguage(locale);
            }

            return OwnUser != null;
        }

        public async Task<GecoUser> ReloadGecoUserAsync()
        {
            AdminProfile = new AdminProfile() { IsEnabled = PreferencesServiceFacade.GetKey<bool>(PreferencesServiceFacade.FromUser(CredentialsService.Username), PreferencesKeys.PROFILE_IS_ADMIN) };
            GecoUser gecoUser = await _gecoUserService.GetOwnGecoUserAsync();
            await SecureStorageServiceUtil.SetGecoData("inet-geco-user-data", gecoUser);
            gecoUser = await SecureStorageServiceUtil.GetGecoDataAsync("inet-geco-user-data");
            OwnUser = gecoUser;
            return OwnUser;
        }

        public void UpdateAdminProfile(bool isEnabled)
        {
            // Throws if AdminProfile is still null, so one of the loading methods must run first.
            // The flag is also saved under the current username for the next load.
            AdminProfile.IsEnabled = isEnabled;
            PreferencesServiceFacade.SetKey(PreferencesServiceFacade.FromUser(CredentialsService.Username), PreferencesKeys.PROFILE_IS_ADMIN, isEnabled);
        }
    }
}
