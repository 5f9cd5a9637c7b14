using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Cropper for the photo at FilePath. The platform renderer shows it and answers the messages
    /// this view sends: it loads the file (then calls ImageLoaded or ImageLoadFailed), switches
    /// between fitting and filling the frame, and on a crop puts the image inside the frame in
    /// CroppedImage and calls ImageCropped.
    /// </summary>
    public class CropperView : View
    {
        public const string ALTERNATE_CENTER_EVENT = "AlternateCenterEvent";
        public const string CROP_IMAGE_EVENT = "CropImageEvent";

        public static readonly BindableProperty FilePathProperty =
            BindableProperty.Create(nameof(FilePath), typeof(string), typeof(CropperView), null);

        public static readonly BindableProperty DataProperty =
            BindableProperty.Create(nameof(Data), typeof(object), typeof(CropperView), null);

        public static readonly BindableProperty CroppedImageProperty =
            BindableProperty.Create(nameof(CroppedImage), typeof(byte[]), typeof(CropperView), null, BindingMode.OneWayToSource);

        public static readonly BindableProperty CroppedImagesProperty =
            BindableProperty.Create(nameof(CroppedImages), typeof(Dictionary<int, byte[]>), typeof(CropperView), null, BindingMode.OneWayToSource);

        private int cropIndex = -1;

        public event EventHandler OnImageLoad;

        public event EventHandler OnImageLoadFailed;

        public string FilePath
        {
            get { return (string)GetValue(FilePathProperty); }
            set { SetValue(FilePathProperty, value); }
        }

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        public byte[] CroppedImage
        {
            get { return (byte[])GetValue(CroppedImageProperty); }
            set { SetValue(CroppedImageProperty, value); }
        }

        /// <summary>
        /// The crops of a multiple selection, by the index of each image.
        /// </summary>
        public Dictionary<int, byte[]> CroppedImages
        {
            get { return (Dictionary<int, byte[]>)GetValue(CroppedImagesProperty); }
            set { SetValue(CroppedImagesProperty, value); }
        }

        /// <summary>
        /// True while the image fills the frame instead of fitting inside it.
        /// </summary>
        public bool IsScaled { get; set; }

        public void AlternateCenter()
        {
            IsScaled = !IsScaled;
            MessagingCenter.Send(this, ALTERNATE_CENTER_EVENT);
        }

        /// <summary>
        /// Crops the image shown into CroppedImage.
        /// </summary>
        public void CropImage()
        {
            cropIndex = -1;
            MessagingCenter.Send(this, CROP_IMAGE_EVENT);
        }

        /// <summary>
        /// Crops the image of a multiple selection: the crop of a selected image is kept in
        /// CroppedImages under its index; an image not selected is not cropped.
        /// </summary>
        public void CropImage(int index, bool isSelected)
        {
            if (!isSelected)
            {
                return;
            }

            cropIndex = index;
            MessagingCenter.Send(this, CROP_IMAGE_EVENT);
        }

        public void ImageLoaded()
        {
            OnImageLoad?.Invoke(this, EventArgs.Empty);
        }

        public void ImageLoadFailed()
        {
            OnImageLoadFailed?.Invoke(this, EventArgs.Empty);
        }

        public void ImageCropped()
        {
            if (cropIndex >= 0 && CroppedImages != null)
            {
                CroppedImages[cropIndex] = CroppedImage;
            }
        }
    }
}
