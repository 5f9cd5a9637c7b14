using System;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Forms-side access to the platform's IDeviceOrientationService. The app runs in portrait:
    /// pages that may rotate unlock the orientation while shown and lock it back to portrait when
    /// they go.
    /// </summary>
    public static class DeviceOrientationService
    {
        private static IDeviceOrientationService Service => DependencyService.Get<IDeviceOrientationService>();

        /// <summary>
        /// Raised with the device's new physical orientation while Start is in effect.
        /// </summary>
        public static event EventHandler<DeviceRealOrientation> OrientationEvent
        {
            add { Service.OnOrientationHasChanged += value; }
            remove { Service.OnOrientationHasChanged -= value; }
        }

        public static void LockOrientation()
        {
            Service.LockOrientation(DeviceOrientation.Portrait);
        }

        public static void ForcePortrait()
        {
            Service.ForcePortrait();
        }

        public static void UnlockOrientation()
        {
            Service.UnlockOrientation();
        }

        public static DeviceRealOrientation GetRealOrientation()
        {
            return Service.GetRealOrientation();
        }

        public static void Start()
        {
            Service.Start();
        }

        public static void Stop()
        {
            Service.Stop();
        }

        /// <summary>
        /// Reads an orientation mode given as text ("portrait", "landscape"); an empty or unknown
        /// one is Undefined.
        /// </summary>
        public static DeviceOrientation ConvertOrientationMode(string orientationMode)
        {
            return Enum.TryParse(orientationMode, true, out DeviceOrientation orientation)
                ? orientation
                : DeviceOrientation.Undefined;
        }
    }
}
