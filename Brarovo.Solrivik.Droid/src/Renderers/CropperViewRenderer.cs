/*
 * Connects a shared cropper control to a native cropping view on Android. The native view is
 * created once. A new image is loaded whenever the control's file path changes, and four named
 * MessagingCenter messages from that control are answered: toggle between fit and fill, fit, fill,
 * and crop. Results go back by setting CroppedImage and calling ImageLoaded, ImageLoadFailed or
 * ImageCropped on the control. Loading and the message handlers share the bitmap field and the
 * snap flag. Subscriptions are added when a new element attaches and removed when an old one
 * detaches and on disposal.
 */
using Android.Graphics;

using FormsView = Brarovo.Solrivik.Comun.Controls.CropperView;
using NativeCropperView = Com.Valvivia.Plugins.CropperViewer.CropperView;
using ImageUtils = Brarovo.Solrivik.Droid.Utils.ImageUtils;
using Brarovo.Solrivik.Droid.Extensions;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class CropperViewRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<FormsView, NativeCropperView>
    {
        #region Private Members

        /// <summary>
        /// Records which mode the alternate-center message applies next: false means FitToCenter,
        /// true means CropToCenter. Each successful load resets it to false.
        /// </summary>
        private bool isSnappedToCenter;
        private NativeCropperView nativeCropperView;
        /// <summary>
        /// Bitmap currently shown in the native view. It is disposed before each new load and on
        /// disposal.
        /// </summary>
        private Bitmap CurrentBitmap;

        #endregion

        #region Properties

        private FormsView CropperView => Element;

        #endregion

        /// <summary>
        /// Applies the custom renderer over the page.
        /// </summary>
        /// <param name="e">Contains the information of the page before and after attaching this renderer.</param>
        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<FormsView> e)
        {
            base.OnElementChanged(e);

            // The native view is built only on the first call, so one native control is kept
            // across element changes. MakeSquare is switched off.
            if (Control == null)
            {
                nativeCropperView = new NativeCropperView(Xamarin.Forms.Forms.Context)
                {
                    MakeSquare = false
                };
                SetNativeControl(nativeCropperView);
            }

            // Handlers for the old element are removed before new ones are added. This keeps a
            // renderer from holding two subscriptions under the same message name.
            if (e?.OldElement != null)
            {
                UnSuscribeToEvents();
            }

            if (e?.NewElement != null)
            {
                SuscribeToEvents();
            }
        }

        /// <summary>
        /// Handles the properties change to apply the changes.
        /// </summary>
        /// <param name="e"> Contains information about which propertys change.</param>
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            base.OnElementPropertyChanged(sender, e);
            if (e != null)
            {
                // Only a change to FilePath causes a reload. Other property changes only reach the
                // base renderer.
                if (e.PropertyName == FormsView.FilePathProperty.PropertyName)
                {
                    LoadImageFromFilePath(CropperView.FilePath);
                }
            }
        }

        #region Private Methods

        private void SuscribeToEvents()
        {
            // Messages are keyed by name and limited to this renderer's own CropperView as
            // sender.
            Xamarin.Forms.MessagingCenter.Subscribe<FormsView>(this, "AlternateCenterEvent", AlternateCenterHandler, CropperView);
            Xamarin.Forms.MessagingCenter.Subscribe<FormsView>(this, "CropImageEvent", CropImageHandler, CropperView);
            Xamarin.Forms.MessagingCenter.Subscribe<FormsView>(this, "FitToCenterEvent", FitToCenterHandler, CropperView);
            Xamarin.Forms.MessagingCenter.Subscribe<FormsView>(this, "FillToCenterEvent", FillToCenterHandler, CropperView);
        }

        private void UnSuscribeToEvents()
        {
            Xamarin.Forms.MessagingCenter.Unsubscribe<FormsView>(this, "AlternateCenterEvent");
            Xamarin.Forms.MessagingCenter.Unsubscribe<FormsView>(this, "CropImageEvent");
            Xamarin.Forms.MessagingCenter.Unsubscribe<FormsView>(this, "FitToCenterEvent");
            Xamarin.Forms.MessagingCenter.Unsubscribe<FormsView>(this, "FillToCenterEvent");
        }

        private void LoadImageFromFilePath(string filePath)
        {
            if (!string.IsNullOrEmpty(filePath))
            {
                // The old bitmap is disposed and the native view released before decoding, so the
                // previous image is not held while the new one loads.
                CurrentBitmap?.Dispose();
                nativeCropperView?.Release();
                // The using block disposes the bitmap first returned by DecodeFile. CurrentBitmap
                // is then reassigned to the scaled and rotated results, and those are what the
                // native view shows.
                using (var ImageFromFilePath = CurrentBitmap = BitmapFactory.DecodeFile(filePath))
                {
                    // ScaleToMax is given 1280 as the size limit, then the result is rotated
                    // according to the file's EXIF data.
                    CurrentBitmap = ImageUtils.ScaleToMax(CurrentBitmap, 1280);
                    CurrentBitmap = ImageUtils.ExifRotateBitmap(filePath, CurrentBitmap);

                    // If the processed bitmap is null, control leaves the using block and reaches
                    // ImageLoadFailed below.
                    if (CurrentBitmap != null)
                    {
                        nativeCropperView.SetImageBitmap(CurrentBitmap);
                        // A new image starts unsnapped, so the next alternate message fits it
                        // first.
                        isSnappedToCenter = false;
                        CropperView.ImageLoaded();
                        return;
                    }
                }
            }

            // Reached for a null or empty path and for a null processed bitmap.
            CropperView.ImageLoadFailed();
        }

        private void CropImageHandler(FormsView cropperView)
        {
            // The crop is encoded as JPEG at quality 100 through the ToByteArray extension, stored
            // on the control, and then ImageCropped is signalled.
            cropperView.CroppedImage = nativeCropperView.CroppedBitmap.Bitmap.ToByteArray(Bitmap.CompressFormat.Jpeg, 100, true);
            cropperView.ImageCropped();
        }

        private void FitToCenterHandler(FormsView cropperView)
        {
            nativeCropperView.FitToCenter();
        }

        private void FillToCenterHandler(FormsView cropperView)
        {
            nativeCropperView.CropToCenter();
        }

        private void AlternateCenterHandler(FormsView cropperView)
        {
            // Alternates on each message: after a load the first call fits, the second fills, the
            // third fits, and so on.
            if (isSnappedToCenter)
            {
                nativeCropperView.CropToCenter();
            }
            else
            {
                nativeCropperView.FitToCenter();
            }
            isSnappedToCenter = !isSnappedToCenter;
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Subscriptions are removed first so no message reaches a released native view. The view
        /// is then released and the bitmap disposed before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            UnSuscribeToEvents();
            nativeCropperView.Release();
            CurrentBitmap?.Dispose();

            base.Dispose(disposing);
        }
        #endregion
    }
}
