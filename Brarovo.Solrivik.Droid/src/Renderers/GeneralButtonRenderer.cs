/*
 * Renders GeneralButton as a native button that truncates text with an ellipsis at MaxLines. When
 * MinHeight is not 50, it also sets HeightRequest to the larger of MinHeight and the measured text
 * height. OnElementChanged does this once when the element attaches, using the native control's
 * width. OnElementPropertyChanged repeats it when width, text or MinHeight changes, using the
 * element's width plus 5.
 */
using Android.Text;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Services;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AndroidX.Core.View;
using Button = Android.Widget.Button;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class GeneralButtonRenderer : ButtonRenderer
    {
        private readonly ITextMeter textMeter = DependencyService.Get<ITextMeter>();

        public GeneralButtonRenderer() { }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Button> e)
        {
            base.OnElementChanged(e);

            GeneralButton button = e.NewElement as GeneralButton;
            Button customButton = this.Control;
            if (button == null)
            {
                return;
            }

            if (this.Control != null)
            {
                this.Control.Ellipsize = TextUtils.TruncateAt.End;
                this.Control.SetMaxLines(button.MaxLines);
                // A MinHeight of 50 skips measuring; otherwise, e.g. MinHeight 40 with text
                // measuring 62 gives HeightRequest 62, and text measuring 30 gives 40.
                if (button.MinHeight != 50)
                {
                    // Uses the native control's Width, unlike the property-change path, which uses
                    // the element's Width.
                    var totalHeight = textMeter.MeasureTextSize(this.Control.Text, this.Control.Width, button.FontSize, button.FontFamily);
                    button.HeightRequest = button.MinHeight < totalHeight ? totalHeight : button.MinHeight;
                }
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            GeneralButton button = sender as GeneralButton;

            if (e.PropertyName == VisualElement.WidthProperty.PropertyName
                || e.PropertyName == Xamarin.Forms.Button.TextProperty.PropertyName 
                || e.PropertyName == GeneralButton.MinHeightProperty.PropertyName)
            {
                if (button.MinHeight != 50)
                {
                    // Only this path adds 5 to the measured height before comparing it with
                    // MinHeight.
                    var totalHeight = textMeter.MeasureTextSize(this.Control.Text, button.Width, button.FontSize, button.FontFamily) + 5;
                    button.HeightRequest = button.MinHeight < totalHeight ? totalHeight : button.MinHeight;
                }
            }
        }
    }
}
