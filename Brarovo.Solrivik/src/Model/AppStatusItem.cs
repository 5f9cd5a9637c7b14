using System;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// The app status as the app reads it. A status the backend did not send (null) reads as no
    /// maintenance, no forced update and no OpenID; HasBeenCorrectlyMapped then is false.
    /// </summary>
    public class AppStatusItem
    {
        public AppStatusItem(Service.Model.AppStatus appStatus)
        {
            HasBeenCorrectlyMapped = appStatus != null;
            MinVersionCode = appStatus?.MinVersionCode;
            Maintenance = appStatus?.Maintenance ?? false;
            OpenId = appStatus?.OpenAM ?? false;
            AppStatus = appStatus;
        }

        public Service.Model.AppStatus AppStatus { get; }

        public bool HasBeenCorrectlyMapped { get; }

        public string MinVersionCode { get; }

        public bool Maintenance { get; }

        /// <summary>
        /// The backend signs users in with OpenID tokens (the status' "openAM" flag).
        /// </summary>
        public bool OpenId { get; }

        /// <summary>
        /// True when this build is older than the minimum version the backend accepts. Versions
        /// that do not parse as numbers never force an update.
        /// </summary>
        public bool IsOlderVersion()
        {
            if (long.TryParse(MinVersionCode, out var minVersion) && long.TryParse(PlatformService.AppVersionBuild, out var appVersion))
            {
                return appVersion < minVersion;
            }

            return false;
        }
    }
}
