/*
 * Sets up a borderless 50-by-50 numeric entry that masks its input, centres 30-point text on light
 * grey and starts disabled.
 */
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Controls
{
    public class InetPinEntry : BorderlessEntry
    {
        public InetPinEntry() : base()
        {
            Keyboard = Keyboard.Numeric;
            BackgroundColor = Color.LightGray;
            HorizontalTextAlignment = TextAlignment.Center;

            HeightRequest = 50;
            WidthRequest = 50;

            IsPassword = true;
            IsEnabled = false;

            FontSize = 30;
        }
    }
}
