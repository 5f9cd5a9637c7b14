using System;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    /// <summary>
    /// Shows an image inside a crop frame of CropperAspectRatioX by CropperAspectRatioY. The
    /// platform renderer draws the frame; when OnCroppedImage is called it crops the image and puts
    /// the result in ImageAsBytes.
    /// </summary>
    public class CropView : ContentView
    {
        public static readonly BindableProperty ImageProperty = BindableProperty.Create(
            nameof(Image), typeof(ImageSource), typeof(CropView), null,
            propertyChanged: (b, o, n) => ((CropView)b).Content = n == null ? null : new Image { Source = (ImageSource)n, Aspect = Aspect.AspectFit });

        public static readonly BindableProperty CropperAspectRatioXProperty =
            BindableProperty.Create(nameof(CropperAspectRatioX), typeof(int), typeof(CropView), 0);

        public static readonly BindableProperty CropperAspectRatioYProperty =
            BindableProperty.Create(nameof(CropperAspectRatioY), typeof(int), typeof(CropView), 0);

        public event EventHandler<EventArgs> CroppedImage;

        public ImageSource Image
        {
            get { return (ImageSource)GetValue(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        public int CropperAspectRatioX
        {
            get { return (int)GetValue(CropperAspectRatioXProperty); }
            set { SetValue(CropperAspectRatioXProperty, value); }
        }

        public int CropperAspectRatioY
        {
            get { return (int)GetValue(CropperAspectRatioYProperty); }
            set { SetValue(CropperAspectRatioYProperty, value); }
        }

        /// <summary>
        /// The image being cropped, and the crop once OnCroppedImage has run.
        /// </summary>
        public byte[] ImageAsBytes { get; set; }

        /// <summary>
        /// Set when the view's size changed, so the crop frame is drawn again.
        /// </summary>
        public bool NeedsRedraw { get; set; }

        /// <summary>
        /// Asks for the crop; the handlers replace ImageAsBytes with the cropped image before this
        /// returns.
        /// </summary>
        public void OnCroppedImage()
        {
            CroppedImage?.Invoke(this, EventArgs.Empty);
        }
    }
}
