/*
 * Shows a live camera preview inside a Xamarin.Forms element on Android by inflating a layout that
 * holds a TextureView and handing its surface to the shared CameraHandler singleton. The renderer
 * reacts to MessagingCenter messages for taking a photo, flash, switching camera, pausing or
 * continuing the preview, restart, dispose and app resume. Most handlers act only when the sender
 * is this renderer's own Element; restart and app resume do not check the sender. The camera is
 * started when the TextureView reports its surface available and disposed when that surface is
 * destroyed. The stored surface lets restart and camera switching reopen the camera on it.
 */
using System;
using System.IO;
using System.Linq;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Hardware;
using Android.App;
using Android.Content;
using Brarovo.Solrivik.Droid.Extensions;
using Brarovo.Solrivik.Droid.Utils;
using Brarovo.Solrivik.Comun.Services;
using Xamarin.Forms;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Droid.Renderers;
using Xamarin.Forms.Platform.Android;
using CameraView = Brarovo.Solrivik.Comun.Controls.CameraView;
using Android.Webkit;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class CameraViewRenderer : ViewRenderer, TextureView.ISurfaceTextureListener
    {
        /// <summary>
        /// Protected so a subclass can lay out the preview again after resizing it.
        /// </summary>
        protected Android.Views.TextureView TextureView;
        private Android.Views.View view;
        private Activity activity;
        /// <summary>
        /// Holds the last surface reported available and is set back to null when it is destroyed;
        /// RestartCamera relies on that null check.
        /// </summary>
        private SurfaceTexture surfaceTexture;

        /// <summary>
        /// Flipped by each flash message and sent to the camera. It starts false and is changed
        /// only by ToggleFlashButtonTapped.
        /// </summary>
        private bool flashOn;
        /// <summary>
        /// Passed to every StartCamera call. This class never assigns it; a subclass sets it before
        /// the camera opens.
        /// </summary>
        protected Xamarin.Forms.Size PreviewCameraSize { get; set; }

        public CameraViewRenderer() { }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);

            // Leaves early when an old element is being replaced or no element is attached, so
            // subscriptions and view setup run only on a first attachment.
            if (e.OldElement != null || Element == null)
            {
                return;
            }

            if (e.OldElement != null)
            {
                UnSuscribeToEvents();
                CameraHandler.Instance().Dispose();
            }

            if (e.NewElement != null)
            {
                // Subscriptions are keyed by this renderer instance and removed again in Dispose.
                SuscribeToEvents();
            }

            try
            {
                // SetupUserInterface creates the view field, so it must run before AddView.
                SetupUserInterface();
                this.AddView(view);
            }
            catch (Exception)
            {

            }
        }

        void SuscribeToEvents()
        {
            // The bool payload selects the square crop in TakePhotoButtonTapped.
            MessagingCenter.Subscribe<CameraView, bool>(this, "TakePhotoEvent", (sender, applySquareCrop) => { if (sender == this.Element) TakePhotoButtonTapped(sender, applySquareCrop); });
            MessagingCenter.Subscribe<CameraView>(this, "FlashEvent", sender => { if (sender == this.Element) ToggleFlashButtonTapped(sender); });
            MessagingCenter.Subscribe<CameraView>(this, "ChangeCameraEvent", sender => { if (sender == this.Element) SwitchCameraButtonTapped(sender); });
            MessagingCenter.Subscribe<CameraView>(this, "ContinueLiveCameraEvent", camView =>
            {
                if (camView == this.Element)
                {
                    CameraHandler.Instance().StartCameraPreviewBackground();
                }
            });
            MessagingCenter.Subscribe<CameraView>(this, "PauseLiveCameraEvent", camView =>
            {
                if (camView == this.Element)
                {
                    CameraHandler.Instance().StopCameraPreviewBackground();
                }
            });
            // Neither this handler nor the AppResume one compares the sender, so every live
            // renderer restarts its camera on these messages.
            MessagingCenter.Subscribe<CameraView>(this, "RestartCameraEvent", sender => RestartCamera(sender));
            MessagingCenter.Subscribe<App>(this, "AppResume", sender => OnAppResume());
            MessagingCenter.Subscribe<CameraView>(this, "DisposeEvent", sender => DisposeEvent(sender));
        }

        void UnSuscribeToEvents()
        {
            MessagingCenter.Unsubscribe<CameraView, bool>(this, "TakePhotoEvent");
            MessagingCenter.Unsubscribe<CameraView>(this, "FlashEvent");
            MessagingCenter.Unsubscribe<CameraView>(this, "ChangeCameraEvent");
            MessagingCenter.Unsubscribe<CameraView>(this, "ContinueLiveCameraEvent");
            MessagingCenter.Unsubscribe<CameraView>(this, "PauseLiveCameraEvent");
            MessagingCenter.Unsubscribe<CameraView>(this, "RestartCameraEvent");
            MessagingCenter.Unsubscribe<App>(this, "AppResume");
            MessagingCenter.Unsubscribe<CameraView>(this, "DisposeEvent");
        }

        /// <summary>
        /// Unsubscribes first so that no message reaches this renderer once the base has disposed
        /// it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            UnSuscribeToEvents();
            base.Dispose(disposing);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            try
            {
                base.OnLayout(changed, l, t, r, b);

                // The inflated child is measured exactly to this renderer's size and laid out at
                // the origin; bounds l=0, r=1080 give an EXACTLY width spec of 1080.
                int msw = MeasureSpec.MakeMeasureSpec (r - l, MeasureSpecMode.Exactly);
                int msh = MeasureSpec.MakeMeasureSpec (b - t, MeasureSpecMode.Exactly);

                view.Measure(msw, msh);
                view.Layout(0, 0, (r - l), (b - t));
            }
            catch (Exception)
            {

            }
        }

        public virtual void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height)
        {
            // The back camera always opens first. The texture is then resized to the camera's
            // preview size, and the element is told that the flash is off.
            CameraHandler.Instance().StartCamera(surface, Android.Hardware.CameraFacing.Back, PreviewCameraSize);
            UpdateSizeOfTextureView();
            surfaceTexture = surface;

            ((CameraView)Element).FlashActivated = false;
        }

        /// <summary>
        /// Returning true lets the system release the SurfaceTexture, so the camera is released and
        /// the stored surfaceTexture field is cleared until a new surface is available.
        /// </summary>
        public bool OnSurfaceTextureDestroyed(SurfaceTexture surface)
        {
            surfaceTexture = null;
            CameraHandler.Instance().Dispose();
            return true;
        }

        public virtual void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height) { }

        public void OnSurfaceTextureUpdated(SurfaceTexture surface) { }

        void ToggleFlashButtonTapped(CameraView obj)
        {
            // FlashActivated becomes true only when the flash is on and the back camera is active;
            // flashOn true on the front camera reports false.
            flashOn = !flashOn;
            CameraHandler.Instance().SetFlash(flashOn);

            if(flashOn && CameraHandler.Instance().CameraType == CameraFacing.Back)
            {
                ((CameraView)Element).FlashActivated = true;
            }
            else
            {
                ((CameraView)Element).FlashActivated = false;
            }
        }

        void RestartCamera(CameraView cameraView = null)
        {
            // There is no surface to restart on until OnSurfaceTextureAvailable runs again.
            if (surfaceTexture == null)
            {
                return;
            }
            // Reopens the same facing, resizes the texture to the new preview size and refreshes
            // the element's CurrentCamera.
            CameraFacing currentCamType = CameraHandler.Instance().CameraType;
            CameraHandler.Instance().StartCamera(surfaceTexture, currentCamType, PreviewCameraSize);
            UpdateSizeOfTextureView();
            UpdateCameraType(currentCamType);
        }

        void DisposeEvent(CameraView cameraView = null)
        {
            if (cameraView == this.Element)
                Dispose();
        }

        protected virtual void SwitchCameraButtonTapped(CameraView obj)
        {
            // Front becomes Back, and any other facing becomes Front.
            CameraFacing cameraType = CameraHandler.Instance().CameraType == CameraFacing.Front ? CameraFacing.Back : CameraFacing.Front;

            CameraHandler.Instance().StartCamera(surfaceTexture, cameraType, PreviewCameraSize);
            UpdateSizeOfTextureView();
            UpdateCameraType(cameraType);
        }

        void TakePhotoButtonTapped(CameraView obj, bool applySquareCrop)
        {
            // An exception anywhere below reports null to the element. A null bitmap skips saving
            // and reports nothing.
            try
            {
                CameraHandler.Instance().TakePicture();

                // The saved image is the TextureView's current content, read right after
                // TakePicture is requested.
                var photoBitmap = TextureView.Bitmap;

                // The preview stays stopped while the frame is processed and restarts at the end
                // on every path.
                CameraHandler.Instance().StopCameraPreviewBackground();

                if (photoBitmap != null)
                {
                    // With the square crop the region is the full width, and its height is the
                    // width in landscape or min(width, height) otherwise: a 1080x1920 frame in
                    // portrait gives 1080x1080 from the top-left. Without it the region is the
                    // view's measured size taken from the origin.
                    var screenWidth = TextureView.MeasuredWidth;
                    var screenHeight = TextureView.MeasuredHeight;

                    // To crop the final result
                    var bitmapOriginal = applySquareCrop ? Android.Graphics.Bitmap.CreateBitmap(photoBitmap, 0, 0, photoBitmap.Width, obj.LastDeviceOrientation == DeviceRealOrientation.LandscapeLeft || obj.LastDeviceOrientation == DeviceRealOrientation.LandscapeRight ? photoBitmap.Width : Math.Min(photoBitmap.Width, photoBitmap.Height)) : Android.Graphics.Bitmap.CreateBitmap(photoBitmap, 0, 0, screenWidth, screenHeight);

                    // Portrait turns the image by 90, upside-down portrait by -90, and landscape
                    // keeps it as captured.
                    switch (obj.LastDeviceOrientation)
                    {
                        case DeviceRealOrientation.PortraitUpsideDown:
                            bitmapOriginal = ImageUtils.RotateImage(bitmapOriginal, -90);
                            break;
                        case DeviceRealOrientation.Portrait:
                            bitmapOriginal = ImageUtils.RotateImage(bitmapOriginal, 90);
                            break;
                    }

                    var imageBytes = bitmapOriginal.ToByteArray(100, false);

                    // Photos go to the public DCIM/Camera folder, which is created on demand. A
                    // new GUID per name keeps each file distinct.
                    var sdCardPath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDcim).AbsolutePath;
                    var filePath = sdCardPath + "/Camera";

                    if (!Directory.Exists(filePath))
                    {
                        Directory.CreateDirectory(filePath);
                    }

                    var filename = System.IO.Path.Combine(filePath, string.Format($"photo_{System.Guid.NewGuid()}.jpg"));
                    System.IO.File.WriteAllBytes(filename, imageBytes);
                    (Element as CameraView)?.OnTakePhoto(imageBytes);

                    // Both bitmaps are recycled only after their bytes have been written and
                    // handed to the element.
                    photoBitmap.Recycle();
                    bitmapOriginal?.Recycle();

                    // The scan broadcast lets the media store index the new file so it appears in
                    // gallery apps.
                    var mediaScanIntent = new Intent(Intent.ActionMediaScannerScanFile);
                    var f = new Java.IO.File(filename);
                    var contentUri = Android.Net.Uri.FromFile(f);
                    mediaScanIntent.SetData(contentUri);
                    MainActivity.Instance.SendBroadcast(mediaScanIntent);

                    CameraHandler.Instance().Dispose();
                }
            }
            catch (Exception)
            {
                (Element as CameraView)?.OnTakePhoto(null);
            }

            // Runs after both the success and the failure path, undoing the stop above.
            CameraHandler.Instance().StartCameraPreviewBackground();
        }

        void OnAppResume()
        {
            RestartCamera();
        }

        void UpdateSizeOfTextureView()
        {
            // Resizes only when a camera is open and reports a preview size.
            if (CameraHandler.Instance().Camera?.GetParameters().PreviewSize is Android.Hardware.Camera.Size previewSize)
            {
                UpdateSizeOfTextureView(previewSize.Width, previewSize.Height);
            }
        }

        /// <summary>
        /// Scales the texture to cover the view while keeping the preview's aspect ratio; the
        /// layout is anchored at the top-left, so any overflow lies past the right or bottom edge.
        /// For a 1920x1080 preview in a 1080x2340 view, ratioView 2.167 exceeds 1.778, so the
        /// factor is 2340/1920 = 1.219 and the new width is 1316. A 1080x1920 view gives ratioView
        /// 1.778, so the width factor is 1 and the height becomes 1920.
        /// </summary>
        protected virtual void UpdateSizeOfTextureView(int width, int height)
        {
            // Taking the long and short sides makes the result independent of how the camera
            // reports width and height.
            var w = Math.Max(width, height);
            var h = Math.Min(width, height);
            var ratioPhoto = w / (double)h;

            var ratioView = Height / (double)Width;

            int newWidth = Width;
            int newHeight = Height;

            if (ratioView <= ratioPhoto)
            {
                var factor = Width / (double)h;
                var newH = factor * w;

                newHeight = (int)newH;
            }
            else
            {
                var factor = Height / (double)w;
                var newW = factor * h;

                newWidth = (int)newW;
            }

            TextureView.Layout(0, 0, newWidth, newHeight);
        }

        void SetupUserInterface()
        {
            // Context must be an Activity. Inflating with attachToRoot false gives the view layout
            // params from this parent without adding it; OnElementChanged adds it.
            activity = Context as Activity;
            view = activity.LayoutInflater.Inflate(Inet.Droid.Resource.Layout.camera_view, this, false);
            TextureView = view.FindViewById<Android.Views.TextureView>(Inet.Droid.Resource.Id.textureView);
            // Registering this listener lets the surface callbacks drive the camera's start and
            // disposal.
            TextureView.SurfaceTextureListener = this;
        }

        /// <summary>
        /// Any facing other than Front maps to Back.
        /// </summary>
        void UpdateCameraType(CameraFacing cameraType)
        {
            ((CameraView)Element).CurrentCamera = cameraType == CameraFacing.Front ? Comun.Enums.CameraType.Front : Comun.Enums.CameraType.Back;
        }
    }
}
