// Stand-in for ZXing.Net.Mobile.Forms (not served here): ZXingBarcodeImageView, the base the app's barcode image derives from.
using Xamarin.Forms;

namespace ZXing.Net.Mobile.Forms
{
    /// <summary>
    /// An Image; the app sets none of the barcode properties, so there are none here.
    /// </summary>
    public class ZXingBarcodeImageView : Image
    {
    }
}
