/*
 * Platform helpers for layout and OS version checks: a top padding chosen per platform, plus iOS
 * and Android version tests built on the values PlatformService reports.
 */
using Brarovo.Solrivik.Comun.Services;
using System;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class DeviceExtensions
    {

        /// <summary>
        /// Android SDK level from which GetPaddingForOS adds top padding.
        /// </summary>
        const int LOLLIPOP = 21;

        /// <summary>
        /// Gives 20 units of top padding on iOS, 25 on Android at SDK level 21 or higher, and none
        /// elsewhere, older Android included.
        /// </summary>
        public static Thickness GetPaddingForOS()
        {
            if (Xamarin.Forms.Device.RuntimePlatform.Equals(Device.iOS))
            {
                return new Thickness(0, 20, 0, 0);
            }
            else if (Xamarin.Forms.Device.RuntimePlatform.Equals(Device.Android) && (PlatformService.AndroidSDKVersion >= LOLLIPOP))
            {
                return new Thickness(0, 25, 0, 0);
            }

            return new Thickness(0);
        }

        /// <summary>
        /// The platform test short-circuits, so the version is parsed only on iOS; the major number
        /// before the first dot is used, so "13.4.1" gives 13, and a non-numeric major part makes
        /// int.Parse throw.
        /// </summary>
        public static bool IsiOS13OrNewer() => Device.RuntimePlatform == Device.iOS && int.Parse(PlatformService.GetOSVersion().Split('.')[0]) >= 13;

        public static bool IsiOSOlderThan(int iOSVersion) => Device.RuntimePlatform == Device.iOS && int.Parse(PlatformService.GetOSVersion().Split('.')[0]) < iOSVersion;

        public static bool IsAndroid10OrNewer() => Device.RuntimePlatform == Device.Android && PlatformService.AndroidSDKVersion >= 29; // Android Q is SDK version 29 and Android 10 (2019)

    }
}
