/*
 * Turns raw device tilt angles into one of four display rotations and raises OrientationChanged
 * only when the band changes. Each band is 60 degrees wide and centered on 0, 90, 180 or 270, with
 * 30-degree gaps between bands, so readings near a diagonal cause no report. Each band is
 * converted to a DeviceRealOrientation through
 * DeviceOrientationService.ConvertToRealDeviceOrientation.
 */
using System;
using Android.Content;
using Android.Media;
using Android.Views;
using Android.Preferences;
using Brarovo.Solrivik.Droid.Services;
using Brarovo.Solrivik.Comun.Services;

namespace Brarovo.Solrivik.Droid.Services
{
    public class OrientationListener : OrientationEventListener
    {
        public event EventHandler<DeviceRealOrientation> OrientationChanged;
        public readonly int CONFIGURATION_ORIENTATION_UNDEFINED = 0;
        /// <summary>
        /// Starts at -1 so the first reading that falls inside a band is always reported.
        /// </summary>
        public int prevOrientation = -1;

        public OrientationListener(Context context) : base(context)
        {
        }

        public override void OnOrientationChanged(int orientation)
        {
            int currentOrientation = -1;

            // Example: 345 and 20 both give Rotation0, 100 gives Rotation90, and 45 lies in a gap
            // and leaves the value at -1.
            if (orientation >= 330 || orientation < 30)
            {
                currentOrientation = (int)SurfaceOrientation.Rotation0;
            }
            else if (orientation >= 60 && orientation < 120)
            {
                currentOrientation = (int)SurfaceOrientation.Rotation90;
            }
            else if (orientation >= 150 && orientation < 210)
            {
                currentOrientation = (int)SurfaceOrientation.Rotation180;
            }
            else if (orientation >= 240 && orientation < 300)
            {
                currentOrientation = (int)SurfaceOrientation.Rotation270;
            }

            // A reading in a gap stores -1 without reporting anything, so coming back to the same
            // band reports it again: 10 reports Rotation0, 45 stores -1, and 20 reports Rotation0
            // once more. A raw -1, which means the angle is unknown, is ignored.
            if (prevOrientation != currentOrientation && orientation != -1)
            {
                prevOrientation = currentOrientation;
                if (currentOrientation != -1)
                {
                    ReportOrientationChanged(currentOrientation);
                }
            }
        }

        void ReportOrientationChanged(int currentOrientation)
        {
            // A new service is created only to reuse its public mapping; for example Rotation90
            // becomes LandscapeLeft.
            DeviceOrientationService deviceOrientationService = new DeviceOrientationService();
            OrientationChanged?.Invoke(this, deviceOrientationService.ConvertToRealDeviceOrientation((SurfaceOrientation)currentOrientation));
        }
    }
}
