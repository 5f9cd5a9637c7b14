// Stand-in for the Android head's renderers where they answer the app's messages (011 Renderers/*): the camera
// view's shutter (CameraViewRenderer: "TakePhotoEvent" -> the photo taken, here the file `pick <file>` gives) and
// the cropper (CropperViewRenderer: "CropImageEvent" -> the cropped picture, here the whole picture at FilePath).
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

        public static void Unsubscribe(Phone phone)
        {
            MessagingCenter.Unsubscribe<CameraView, bool>(phone, "TakePhotoEvent");
            MessagingCenter.Unsubscribe<CropperView>(phone, CropperView.CROP_IMAGE_EVENT);
        }
    }
}
