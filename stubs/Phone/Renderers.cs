// Stand-in for the Android head's renderers where they answer the app's messages (011 Renderers/*): the camera
// view's shutter (CameraViewRenderer: "TakePhotoEvent" -> the photo taken, here the file `pick <file>` gives) and
// the cropper (CropperViewRenderer: "CropImageEvent" -> the cropped picture, here the whole picture at FilePath),
// and, from the view's first drawing on, the crop view (CropViewRenderer: CroppedImage -> the crop in ImageAsBytes)
// and the map (ExtendedMapRenderer: map ready, region changed).
using System.IO;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;

namespace Solrivik.Phone
{
    static class Renderers
    {
        public static void Subscribe(Phone phone)
        {
            MessagingCenter.Subscribe<CameraView, bool>(phone, "TakePhotoEvent", async (camera, _) =>
            {
                var path = await phone.RequestPick("photo");
                if (path != null)
                {
                    camera.OnTakePhoto(File.ReadAllBytes(path));
                }
            });
            MessagingCenter.Subscribe<CropperView>(phone, CropperView.CROP_IMAGE_EVENT, cropper =>
            {
                if (!string.IsNullOrEmpty(cropper.FilePath) && File.Exists(cropper.FilePath))
                {
                    cropper.CroppedImage = File.ReadAllBytes(cropper.FilePath);
                    cropper.ImageCropped();
                }
            });
        }

        // A view the platform draws for the first time (011 makes its renderer).
        public static void Drawn(VisualElement view)
        {
            switch (view)
            {
                case CropView crop:
                    // CropViewRenderer.CropImageHandler: the crop frame (CropperAspectRatioX:Y) over the picture in ImageAsBytes.
                    crop.CroppedImage += (sender, e) => crop.ImageAsBytes = Droid.Bitmaps.Crop(crop.ImageAsBytes, crop.CropperAspectRatioX, crop.CropperAspectRatioY);
                    break;
                case ExtendedMap map:
                    // ExtendedMapRenderer: once the map is ready, OnMapReadyFromRenderer; then a camera change when the
                    // camera settles on the map's region and after each move (MoveToRegion), OnRegionChangedFromRenderer.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        map.OnMapReadyFromRenderer();
                        map.OnRegionChangedFromRenderer();
                        map.PropertyChanged += (sender, e) =>
                        {
                            if (e.PropertyName == nameof(map.VisibleRegion))
                            {
                                Device.BeginInvokeOnMainThread(map.OnRegionChangedFromRenderer);
                            }
                        };
                    });
                    break;
            }
        }

        public static void Unsubscribe(Phone phone)
        {
            MessagingCenter.Unsubscribe<CameraView, bool>(phone, "TakePhotoEvent");
            MessagingCenter.Unsubscribe<CropperView>(phone, CropperView.CROP_IMAGE_EVENT);
        }
    }
}
