/*
 * Copies letter spacing and line spacing from a WeShareLabelBold element to the native TextView
 * when the element is attached, then requests a new layout.
 */
using Xamarin.Forms.Platform.Android;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Droid;
using Xamarin.Forms;
using Brarovo.Solrivik.Droid.Renderers;
using Android.Graphics;

namespace Brarovo.Solrivik.Droid.Renderers
{
    /// <summary>
    /// Una extensión del Renderer de Label para implementar el letterspacing
    /// </summary>
    public class WeShareLabelBoldRenderer : LabelRenderer
    {
        public WeShareLabelBoldRenderer()
        {
            
        }

        protected WeShareLabelBold LetterSpacingLabel { get; private set; }
        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            // The label is captured only on first attachment; on a later swap of elements the
            // earlier one is kept.
            if (e.OldElement == null)
            {
                LetterSpacingLabel = (WeShareLabelBold)Element;
            }

            // A null Element casts to null, and this return skips styling in that case.
            if (LetterSpacingLabel == null) return;

            var LetterSpacing = LetterSpacingLabel.LetterSpacing;
            Control.LetterSpacing = (float)LetterSpacing;


            // ReduceLineSpacing wins over LineSpacing and sets the multiplier to 0.85, so a 20px
            // line becomes 17px. A LineSpacing of exactly 1 leaves the native default untouched.
            if (LetterSpacingLabel.ReduceLineSpacing)
            {
                Control.SetLineSpacing(1f, 0.85f);
            }
            else if (LetterSpacingLabel.LineSpacing != 1f)
            {
                Control.SetLineSpacing(1f, (float)LetterSpacingLabel.LineSpacing);
            }            
            
            // Spacing changes alter the text's measured size, so a new layout is requested.
            UpdateLayout();
        }
    }
}
