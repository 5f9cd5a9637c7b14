using System.ComponentModel;
using Android.Widget;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Droid.Renderers;
using Xamarin.Forms.Platform.Android;
using RadioButton = Android.Widget.RadioButton;

[assembly: Xamarin.Forms.ExportRenderer(typeof(InetRadioButton), typeof(RadioButtonRenderer))]

namespace Brarovo.Solrivik.Droid.Renderers {
    /// <summary>
    /// Radio button renderer.
    /// </summary>
    [System.Obsolete]
    public class RadioButtonRenderer : ViewRenderer<InetRadioButton, RadioButton> {
        /// <Docs>To be added.</Docs>
        /// <para tool="javadoc-to-mdoc">Method called when the Element
        ///  has been set.</para>
        /// <argument name="e">To be added.</argument>
        /// <summary>
        /// Ons the element changed.
        /// </summary>
        /// <param name="e">Event args.</param>
        protected override void OnElementChanged(ElementChangedEventArgs<InetRadioButton> e) {
            // The renderer is registered for InetRadioButton above, despite the Obsolete
            // attribute.
            base.OnElementChanged(e);

            if (e.OldElement != null) {
                // The handler is removed from the old element so it stops pushing its changes into
                // this control.
                e.OldElement.PropertyChanged -= ElementOnPropertyChanged;
            }

            // The native radio button is created once and reused for every later element.
            if (Control == null) {
                var radButton = new RadioButton(Context);
                radButton.CheckedChange += radButton_CheckedChange;
                SetNativeControl(radButton);
            }

            if (e.NewElement == null) {
                return;
            }

            Control.Text = e.NewElement.Text;
            Control.Checked = e.NewElement.Checked;
            // TextView.TextSize is in scaled pixels, so FontSize is used as an sp value.
            Control.TextSize = e.NewElement.FontSize;
            Control.SetTextColor(e.NewElement.TextColor.ToAndroid());
            // Changes are tracked through a direct PropertyChanged subscription rather than
            // OnElementPropertyChanged.
            Element.PropertyChanged += ElementOnPropertyChanged;
        }

        /// <summary>
        /// Radio button chechked change.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void radButton_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e) {
            Element.Checked = e.IsChecked;
        }

        /// <summary>
        /// Elements the on property changed.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private void ElementOnPropertyChanged(object sender, PropertyChangedEventArgs e) {
            switch (e.PropertyName) {
                case "Checked":
                    // Setting Checked fires CheckedChange, which writes the same value back to
                    // Element.Checked.
                    Control.Checked = Element.Checked;
                    break;
                case "Text":
                    Control.Text = Element.Text;
                    break;
                case "TextColor":
                    Control.SetTextColor(Element.TextColor.ToAndroid());
                    break;
                case "FontSize":
                    Control.TextSize = Element.FontSize;
                    break;
            }
        }
    }
}
