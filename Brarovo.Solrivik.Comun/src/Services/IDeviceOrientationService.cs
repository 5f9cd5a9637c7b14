/*
 * Reads, locks, forces and watches device orientation, with Start and Stop for the service itself.
 * DeviceOrientation is the coarse landscape or portrait value used for locking, while
 * DeviceRealOrientation, raised on changes and turned into degrees, tells left, right and
 * upside-down apart.
 */
using System;
using Brarovo.Solrivik.Comun.Enums;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface IDeviceOrientationService
    {
        event EventHandler<DeviceRealOrientation> OnOrientationHasChanged;
        void LockOrientation(DeviceOrientation orientation);

        void UnlockOrientation();

        DeviceOrientation GetActualOrientation();

        DeviceRealOrientation GetRealOrientation();

        int GetDegrees(DeviceRealOrientation deviceRealOrientation);
        void ForceLandscape();

        void ForcePortrait();

        void Start();

        void Stop();
    }
}
