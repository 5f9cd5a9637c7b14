using System.ComponentModel;
using Android.Content;
using Android.Widget;
using Brarovo.Solrivik.Droid.Renderers;
using Brarovo.Solrivik.Droid.Utils;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Entry), typeof(UnfocusableEntryRenderer))]

namespace Brarovo.Solrivik.Droid.Renderers {
    /// <summary>
    /// This is exported for every Entry in the app, not only ones marked unfocusable.
    /// </summary>
    public class UnfocusableEntryRenderer : EntryRenderer, IUnfocusableView {
        public UnfocusableEntryRenderer(Context context) : base(context) { }

        public bool IsUnfocusable => true;

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e) {
            // Text changes skip the base handler. When the text differs it is copied and the caret is moved to the
            // end while focused, so it does not jump when text is replaced during typing.
            if (e.PropertyName == Entry.TextProperty.PropertyName) {
                if (Control.Text == Element.Text) return;
                Control.Text = Element.Text;
                if (Control.IsFocused) {
                    Control.SetSelection(Control.Text.Length);
                }
            }
            else {
                base.OnElementPropertyChanged(sender, e);
            }
        }
    }
}
