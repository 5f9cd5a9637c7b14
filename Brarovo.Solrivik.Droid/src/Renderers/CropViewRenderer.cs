/*
 * Shows the CropView's image bytes in a native cropping widget and writes the cropped result back
 * into the same control. When the element changes and on each ImageProperty change, UpdateImage
 * decodes ImageAsBytes, builds a new CropImageView inside a Grid and makes that the control's
 * Content. It also wires the control's CroppedImage event to CropImageHandler. When that event
 * fires, the handler reads the current crop, resizes it if asked and stores it in ImageAsBytes.
 * The isCropping flag, guarded by lockObject, is shared by both paths so an update raised while a
 * crop is being stored does not rebuild the widget.
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Views;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Droid.Renderers;
using Brarovo.Solrivik.Droid.Services;
using Brarovo.Solrivik.Droid.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CropView), typeof(CropViewRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    public class CropViewRenderer : ViewRenderer
    {
        private readonly object lockObject = new object();

        //flag to help us avoid an endless loop when cropping
        bool isCropping = false;

        EventHandler<EventArgs> cropImageHandler;

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.View> e)
        {
            base.OnElementChanged(e);

            UpdateImage();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e?.PropertyName == CropView.ImageProperty.PropertyName)
            {
                UpdateImage();
            }
        }

        private void UpdateImage()
        {
            lock (lockObject)
            {
                // While a crop is being written back, rebuilding is skipped so the widget the user
                // is working in stays in place.
                if (isCropping) return;
            }

            if (Element is CropView cropView && cropView.ImageAsBytes != null)
            {
                var cropImageView = new Com.Theartofdev.Edmodo.Cropper.CropImageView(Context)
                {
                    LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
                };

                Android.Graphics.Bitmap bitmap = Android.Graphics.BitmapFactory.DecodeByteArray(cropView.ImageAsBytes, 0, cropView.ImageAsBytes.Length);
                cropImageView.SetImageBitmap(bitmap);

                // The aspect ratio is fixed only when both parts are nonzero; a 0 in either, e.g.
                // 4:0, leaves the cropper's own ratio setting untouched.
                if (cropView.CropperAspectRatioX != 0 && cropView.CropperAspectRatioY != 0)
                {
                    cropImageView.SetAspectRatio(cropView.CropperAspectRatioX, cropView.CropperAspectRatioY);
                }

                var grid = new Grid();
                grid.Children.Add(cropImageView);

                grid.VerticalOptions = LayoutOptions.FillAndExpand;
                grid.HorizontalOptions = LayoutOptions.FillAndExpand;

                // The previous lambda is detached before a new one is attached, so one
                // CroppedImage raise runs one crop, always against the most recently built
                // CropImageView.
                cropView.CroppedImage -= cropImageHandler;
                cropImageHandler = (sender, e) => CropImageHandler(cropImageView, cropView);
                cropView.CroppedImage += cropImageHandler;

                cropView.Content = grid;
            }
        }

        private void CropImageHandler(Com.Theartofdev.Edmodo.Cropper.CropImageView cropImageView, CropView cropView)
        {
            //thread locking
            lock (lockObject)
            {
                //if already cropping exit
                if (isCropping) return;

                isCropping = true;

                try
                {
                    //get the img source
                    var cropedImage = cropImageView.CroppedImage;


                    // With ResizeImage set, the crop is scaled to ResizeWidth by ResizeHeight by
                    // ImageService; otherwise it is encoded at its cropped size.
                    if (cropView.ResizeImage)
                    {
                        var imageService = new ImageService();
                        cropView.ImageAsBytes = imageService.ResizeImageBitmap(cropedImage, cropView.ResizeWidth, cropView.ResizeHeight);
                    }
                    else
                    {
                        cropView.ImageAsBytes = cropedImage.ToByteArray(100, true);
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    isCropping = false;
                }
            }
        }
    }
}
