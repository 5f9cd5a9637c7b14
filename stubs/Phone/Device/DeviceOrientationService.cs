// Stand-in for the Android head's Services/DeviceOrientationService.cs: the screen's orientation as the app asks for
// it (locked, forced or free). The phone is held upright and never turned, so its sensor reports no change and
// a free screen stands in portrait.
using System;
using Brarovo.Solrivik.Comun.Services;

namespace Solrivik.Phone.Droid
{
    public class DeviceOrientationService : IDeviceOrientationService
    {
        public event EventHandler<DeviceRealOrientation> OnOrientationHasChanged;

        public bool IsOrientationLocked { get; private set; } = true;

        public void LockOrientation(DeviceOrientation orientation)
        {
            Request(orientation);
            IsOrientationLocked = true;
        }

        public void UnlockOrientation()
        {
            Request(DeviceOrientation.Undefined);
            IsOrientationLocked = false;
        }

        public DeviceOrientation GetActualOrientation() => Phone.Current.Orientation;

        public DeviceRealOrientation GetRealOrientation() =>
            Phone.Current.Orientation == DeviceOrientation.Landscape ? DeviceRealOrientation.LandscapeLeft : DeviceRealOrientation.Portrait;

        public int GetDegrees(DeviceRealOrientation deviceRealOrientation)
        {
            switch (deviceRealOrientation)
            {
                case DeviceRealOrientation.UpSideDown:
                    return 180;
                case DeviceRealOrientation.LandscapeLeft:
                    return 90;
                case DeviceRealOrientation.LandscapeRight:
                    return 270;
                default:
                    return 0;
            }
        }

        public void ForceLandscape() => Request(DeviceOrientation.Landscape);

        public void ForcePortrait() => Request(DeviceOrientation.Portrait);

        public void Start()
        {
        }

        public void Stop()
        {
        }

        // The screen turns to the requested orientation; unspecified, it follows the upright phone.
        static void Request(DeviceOrientation orientation)
        {
            Phone.Current.Orientation = orientation == DeviceOrientation.Landscape ? DeviceOrientation.Landscape : DeviceOrientation.Portrait;
        }
    }
}
