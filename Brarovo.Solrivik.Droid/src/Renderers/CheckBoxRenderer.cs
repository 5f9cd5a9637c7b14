using System.ComponentModel;
using Android.Content;
using Android.Widget;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using CheckBox = Android.Widget.CheckBox;

namespace Brarovo.Solrivik.Droid.Renderers {
    /// <summary>
    /// Class CheckBoxRenderer.
    /// </summary>
    public class CheckBoxRenderer : ViewRenderer<Comun.Controls.CheckBox, CheckBox> {

        /// <Docs>To be added.</Docs>
        /// <para tool="javadoc-to-mdoc">Method called when the Element
        ///  has been set.</para>
        /// <argument name="e">To be added.</argument>
        /// <summary>
        /// Ons the element changed.
        /// </summary>
        /// <param name="e">The e.</param>
        protected override void OnElementChanged(ElementChangedEventArgs<Comun.Controls.CheckBox> e) {
            base.OnElementChanged(e);
            
            // A new native checkbox is created on every element change, so the old one is unhooked
            // first.
            if (Control != null) {
                Control.CheckedChange -= CheckBox_CheckedChange;
            }

            var c = new CheckBox(Context);
            c.CheckedChange += CheckBox_CheckedChange;

            if (e != null) {
                // The initial state comes from the new element. It is false when the element is
                // detached.
                c.Checked = e.NewElement != null && e.NewElement.IsToggled;
            }

            SetNativeControl(c);
        }

        private void CheckBox_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e) {
            // Writing IsToggled raises OnElementPropertyChanged, which is where the value comes
            // back to the control.
            Element.IsToggled = e.IsChecked;
        }

        /// <summary>
        /// Ons the element property changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) {
            base.OnElementPropertyChanged(sender, e);
            switch (e) {
                case null:
                    return;
                // The inequality check breaks the native-to-element-to-native loop when both
                // already agree.
                case {PropertyName: "IsToggled"} when Control.Checked != Element.IsToggled:
                    Control.Checked = Element.IsToggled;
                    break;
            }
        }
    }
    
}
