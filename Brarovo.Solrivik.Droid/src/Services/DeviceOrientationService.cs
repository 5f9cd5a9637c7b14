/*
 * Controls and reports screen orientation on Android. Locking and unlocking set
 * RequestedOrientation on MainActivity.Instance. Queries read the display's current rotation and
 * map it either to portrait/landscape or to one of four real orientations, which can then be
 * turned into degrees. Physical rotation events come from an OrientationListener and are passed on
 * through OnOrientationHasChanged. Start must run before Stop, because Stop uses the listener that
 * Start creates.
 */
using System;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Views;
using Com.Valvivia.Plugins.CarouselViewer;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Droid.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(DeviceOrientationService))]
namespace Brarovo.Solrivik.Droid.Services
{
    public class DeviceOrientationService : Inet.Comun.Services.IDeviceOrientationService
    {
        /// <summary>
        /// Null until Start creates it, so calling Stop first throws a NullReferenceException; each
        /// Start replaces it with a new listener.
        /// </summary>
        OrientationListener mOrientationListener;

        public event EventHandler<DeviceRealOrientation> OnOrientationHasChanged;

        /// <summary>
        /// Starts as true before any call has been made; only LockOrientation and UnlockOrientation
        /// change it later.
        /// </summary>
        public bool IsOrientationLocked { get; private set; } = true;

        public void LockOrientation(DeviceOrientation orientation)
        {
            // DeviceOrientation.Undefined maps to ScreenOrientation.Unspecified, so
            // LockOrientation(Undefined) frees the screen just like UnlockOrientation but still
            // sets the flag to true.
            SetDeviceOrientation(ConvertToScreen(orientation));
            IsOrientationLocked = true;
        }

        public void UnlockOrientation()
        {
            // Unspecified lets the system choose the orientation again, which is what undoes an
            // earlier lock.
            SetDeviceOrientation(ConvertToScreen(DeviceOrientation.Undefined));
            IsOrientationLocked = false;
        }

        private void SetDeviceOrientation(ScreenOrientation orientation)
        {
            // Any failure is swallowed and a missing activity is skipped, so the request can be
            // dropped while the caller still updates IsOrientationLocked.
            try
            {
                if (MainActivity.Instance != null)
                {
                    var activity = MainActivity.Instance;
                    activity.RequestedOrientation = orientation;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Unlike GetRealOrientation, this has no try block or null check, so a missing
        /// MainActivity.Instance throws to the caller.
        /// </summary>
        public DeviceOrientation GetActualOrientation()
        {
            var activity = MainActivity.Instance;
            return ConvertToDeviceOrientation(activity.WindowManager.DefaultDisplay.Rotation);
        }

        public DeviceRealOrientation GetRealOrientation()
        {
            try
            {
                var activity = MainActivity.Instance;
                return ConvertToRealDeviceOrientation(activity.WindowManager.DefaultDisplay.Rotation);
            }
            catch
            {
                // Any failure, for example no activity yet, is reported as Undefined instead of
                // throwing.
                return DeviceRealOrientation.Undefined;
            }
        }

        public int GetDegrees(DeviceRealOrientation deviceRealOrientation)
        {
            return ConvertToDegrees(deviceRealOrientation);
        }

        private ScreenOrientation ConvertToScreen(DeviceOrientation orientation)
        {
            switch (orientation)
            {
                case DeviceOrientation.Landscape:
                    return ScreenOrientation.Landscape;
                case DeviceOrientation.Portrait:
                    return ScreenOrientation.Portrait;
                default:
                    return ScreenOrientation.Unspecified;
            }
        }

        /// <summary>
        /// Collapses the four rotations into two groups, for example Rotation180 gives Portrait and
        /// Rotation270 gives Landscape.
        /// </summary>
        private DeviceOrientation ConvertToDeviceOrientation(SurfaceOrientation orientation)
        {
            switch (orientation)
            {
                case SurfaceOrientation.Rotation0:
                case SurfaceOrientation.Rotation180:
                    return DeviceOrientation.Portrait;
                case SurfaceOrientation.Rotation90:
                case SurfaceOrientation.Rotation270:
                    return DeviceOrientation.Landscape;
                default:
                    return DeviceOrientation.Undefined;
            }
        }

        /// <summary>
        /// Public because OrientationListener uses it to convert its rotation bands; for example
        /// Rotation90 gives LandscapeLeft.
        /// </summary>
        public DeviceRealOrientation ConvertToRealDeviceOrientation(SurfaceOrientation orientation)
        {
            switch (orientation)
            {
                case SurfaceOrientation.Rotation0:
                    return DeviceRealOrientation.PortraitUpRight;
                case SurfaceOrientation.Rotation180:
                    return DeviceRealOrientation.PortraitUpSideDown;
                case SurfaceOrientation.Rotation90:
                    return DeviceRealOrientation.LandscapeLeft;
                case SurfaceOrientation.Rotation270:
                    return DeviceRealOrientation.LandscapeRight;
                default:
                    return DeviceRealOrientation.Undefined;
            }
        }

        /// <summary>
        /// For example, LandscapeRight gives 270. PortraitUpRight and Undefined both fall to the
        /// default of 0.
        /// </summary>
        private int ConvertToDegrees(DeviceRealOrientation deviceRealOrientation)
        {
            switch (deviceRealOrientation)
            {
                case DeviceRealOrientation.PortraitUpSideDown:
                    return 180;
                case DeviceRealOrientation.LandscapeLeft:
                    return 90;
                case DeviceRealOrientation.LandscapeRight:
                    return 270;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Sets the activity directly, with no null check and without changing IsOrientationLocked.
        /// </summary>
        public void ForceLandscape()
        {
            var activity = MainActivity.Instance;
            activity.RequestedOrientation = ScreenOrientation.Landscape;
        }

        public void ForcePortrait()
        {
            var activity = MainActivity.Instance;
            activity.RequestedOrientation = ScreenOrientation.Portrait;
        }

        #region OrientationListener

        /// <summary>
        /// Passes the listener's events on, with this service as the sender in place of the
        /// listener.
        /// </summary>
        private void OnOrientationChanged(object sender, DeviceRealOrientation e)
        {
            OnOrientationHasChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Uses the current MainActivity as the listener's context and enables the listener only
        /// after subscribing, so no early reading is missed.
        /// </summary>
        public void Start()
        {
            var activity = MainActivity.Instance;
            mOrientationListener = new OrientationListener(activity);
            mOrientationListener.OrientationChanged += OnOrientationChanged;
            mOrientationListener.Enable();
        }

        public void Stop()
        {
            // Unsubscribes first, then disables; the listener object stays in the field until the
            // next Start replaces it.
            mOrientationListener.OrientationChanged -= OnOrientationChanged;
            mOrientationListener.Disable();
        }

        #endregion OrientationListener
    }
}
