using Android.Hardware;
using Android.Hardware.Camera2;

namespace Brarovo.Solrivik.Droid.Utils
{
    public static class CameraUtils
    {
        /// <summary>
        /// Returns the first camera whose lens facing equals 0 when Front is asked for and 1
        /// otherwise, or null when none matches.
        /// </summary>
        public static CameraCharacteristics GetCameraCharacteristics(CameraManager manager, CameraFacing cameraType)
        {
            foreach (var id in manager.GetCameraIdList())
            {
                var characteristics = manager.GetCameraCharacteristics(id);
                var orientation = (int)characteristics.Get(CameraCharacteristics.LensFacing);

                if (orientation == (cameraType == CameraFacing.Front ? 0 : 1))
                {
                    return characteristics;
                }
            }
            return null;
        }
    }
}
