/*
 * Renders ButtonBase on Android so that the border color matches the text color, overflowing text
 * is cut off with an ellipsis after MaxLines lines, and HeightRequest grows until the measured
 * text fits. Sizing runs once when the element attaches and again whenever width, text or
 * MinHeight change. Each time it uses the shared ITextMeter service, and the height never drops
 * below MinHeight.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(ButtonBase), typeof(Brarovo.Solrivik.Droid.Renderers.ButtonBaseRenderer))]
namespace Brarovo.Solrivik.Droid.Renderers
{
    public class ButtonBaseRenderer : ButtonRenderer
    {
        /// <summary>
        /// Resolved once per renderer from the DependencyService; both sizing paths use it to
        /// measure the height of the wrapped text.
        /// </summary>
        private readonly ITextMeter textMeter = DependencyService.Get<ITextMeter>();

        public ButtonBaseRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            if (e != null)
            {
                base.OnElementChanged(e);

                if (!(e.NewElement is ButtonBase element))
                {
                    return;
                }

                if (Control != null)
                {
                    Element.BorderColor = element.TextColor;
                    Control.Ellipsize = TextUtils.TruncateAt.End;
                    Control.SetMaxLines(element.MaxLines);

                    // Sizing is skipped entirely when MinHeight is exactly 50. Otherwise the
                    // taller of MinHeight and the measured text wins, e.g. MinHeight 40 with text
                    // measuring 52 gives 52.
                    if (element.MinHeight != 50)
                    {
                        var textSize = textMeter.MeasureTextSize(Control.Text, Control.Width, element.FontSize, element.FontFamily);

                        element.HeightRequest = element.MinHeight < textSize ? textSize : element.MinHeight;
                    }
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e != null)
            {
                base.OnElementPropertyChanged(sender, e);

                var element = sender as ButtonBase;

                if (e.PropertyName == Button.TextColorProperty.PropertyName)
                {
                    Element.BorderColor = element.TextColor;
                }

                // Width, text and MinHeight changes trigger a new measurement, except a MinHeight
                // change to exactly 50.
                if (e.PropertyName == VisualElement.WidthProperty.PropertyName ||
                    e.PropertyName == Button.TextProperty.PropertyName ||
                    (e.PropertyName == ButtonBase.MinHeightProperty.PropertyName && element.MinHeight != 50)
                    )
                {
                    // Unlike the attach path, this adds 5 to the measurement: MinHeight 40 with
                    // text measuring 52 gives HeightRequest 57.
                    var textSize = textMeter.MeasureTextSize(Control.Text, element.Width, element.FontSize, element.FontFamily) + 5;

                    element.HeightRequest = element.MinHeight < textSize ? textSize : element.MinHeight;
                }
            }
        }
    }
}
