/*
 * Applies letter spacing and line spacing from a WeShareLabel to the native TextView. It also
 * chooses which native control is built: a TightFormTextView when the label is marked
 * IsTightLabel, and the default TextView otherwise.
 */
using Android.Text;
using Brarovo.Solrivik.Resources.Resx;
using Xamarin.Forms.Platform.Android;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Droid;
using Xamarin.Forms;
using Brarovo.Solrivik.Droid.Renderers;
using Android.Views;
using Android.Widget;
using Android.Content;

namespace Brarovo.Solrivik.Droid.Renderers
{
    /// <summary>
    /// Una extensión del Renderer de Label para implementar el letterspacing
    /// </summary>
    public class WeShareLabelRenderer : LabelRenderer
    {
        protected WeShareLabel WeShareLabel { get; private set; }

        public WeShareLabelRenderer()
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement == null)
            {
                // The label is captured only on first attachment and is reused on later element
                // changes.
                WeShareLabel = (WeShareLabel)Element;                
            }

            var LetterSpacing = WeShareLabel.LetterSpacing;
            Control.LetterSpacing = (float)LetterSpacing;

            // A ReduceLineSpacing of true forces a multiplier of 0.85, so a 20px line becomes
            // 17px. Otherwise a LineSpacing other than 1, such as 1.2, becomes the multiplier.
            if (WeShareLabel.ReduceLineSpacing)
            {
                Control.SetLineSpacing(1f, 0.85f);
            }
            else if (WeShareLabel.LineSpacing != 1f)
            {
                Control.SetLineSpacing(1f, (float)WeShareLabel.LineSpacing);
            }            

            // The new spacing changes the text's size, so a new layout is requested.
            UpdateLayout();
        }

        /// <summary>
        /// The base OnElementChanged calls this while building the control, so Element is already
        /// assigned when IsTightLabel is read.
        /// </summary>
        protected override TextView CreateNativeControl()
        {
          if (Element is WeShareLabel component && component.IsTightLabel)
            return new TightFormTextView (base.Context);
        
          return base.CreateNativeControl();
        }
    }
}
