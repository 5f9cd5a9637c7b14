/*
 * Shows a barcode image in an Android ImageView, regenerating it from the element's value, format,
 * options and foreground color. The image view is created once and reused. Each element change and
 * each property change rebuilds the bitmap, with encoding and display posted to the main thread.
 */
namespace Brarovo.Solrivik.Droid.Renderers
{
    using System.ComponentModel;
    using Android.Content;
    using Android.Graphics;
    using Android.Widget;
    using Brarovo.Solrivik.Comun.Controls;
    using Xamarin.Forms.Platform.Android;
    using ZXing.Mobile;

    /// <summary>
    /// https://components.xamarin.com/view/zxingnetmobile
    /// </summary>
    public class ExtendedZXingBarcodeImageViewRenderer : ViewRenderer<ExtendedZXingBarcodeImageView, ImageView>
    {
        /// <summary>
        /// The formsview.
        /// </summary>
        private ExtendedZXingBarcodeImageView formsView;

        /// <summary>
        /// The imageview.
        /// </summary>
        private ImageView imageView;

        public ExtendedZXingBarcodeImageViewRenderer(Context context)
            : base(context)
        {
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Every property change, related or not, rebuilds the bitmap before the base handler
            // runs.
            this.Regenerate();
            base.OnElementPropertyChanged(sender, e);
        }

        /// <summary>
        /// The on element changed.
        /// </summary>
        /// <param name="e">The e.</param>
        protected override void OnElementChanged(ElementChangedEventArgs<ExtendedZXingBarcodeImageView> e)
        {
            this.formsView = this.Element;

            // Created only on first attach, so later element changes keep the same native view.
            if (this.imageView == null)
            {
                this.imageView = new ImageView(this.Context);

                this.SetNativeControl(this.imageView);
            }

            this.Regenerate();

            base.OnElementChanged(e);
        }

        /// <summary>
        /// The regenerate.
        /// </summary>
        private void Regenerate()
        {
            // With no element or an empty value nothing is drawn, and any earlier bitmap stays.
            if (!string.IsNullOrEmpty(this.formsView?.BarcodeValue))
            {
                var writer = new BarcodeWriter
                {
                    Renderer = new BitmapRenderer
                    {
                        Foreground = this.formsView.ForegroundColor.ToAndroid()
                    }
                };

                if (this.formsView != null && this.formsView.BarcodeOptions != null)
                {
                    // Element options, when set, replace the writer's defaults; format and value
                    // are read afterwards.
                    writer.Options = this.formsView.BarcodeOptions;
                }

                var value = string.Empty;

                if (this.formsView != null)
                {
                    writer.Format = this.formsView.BarcodeFormat;
                    value = this.formsView.BarcodeValue;
                }

                // Writer and value are captured now; encoding and setting the bitmap happen later
                // on the main thread.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    var bitmap = writer.Write(value);
                    this.imageView.SetImageBitmap(bitmap);
                });
            }
        }
    }
}
