/*
 * Barcode image view with an added bindable ForegroundColor property, black by default and
 * one-way; the value is stored through the bindable property system with no change callback.
 */
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
	public class ExtendedZXingBarcodeImageView : ZXingBarcodeImageView
	{
		public static readonly BindableProperty ForegroundColorProperty =
			BindableProperty.Create("ForegroundColor", typeof(Color), typeof(ExtendedZXingBarcodeImageView), Color.Black, BindingMode.OneWay);

		public Color ForegroundColor
		{
			get { return (Color)GetValue(ForegroundColorProperty); }
			set { this.SetValue(ForegroundColorProperty, value); }
		}
	}
}
