/*
 * Extends the label renderer so that parts of a TextClickableLabel's text become tappable. The
 * label's GetClickableTexts supplies regex matches, each match's range gets a span, and tapping a
 * span passes the matched text to the label's TextClickedMethod. The spans are rebuilt when the
 * element is attached and when Text, ClickableTexts or the renderer changes. Underlining follows
 * IsUnderline, and the link font can come from an asset file.
 */
using System;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Brarovo.Solrivik.Droid.Renderers;
using Java.Lang;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using View = Android.Views.View;
using Math = System.Math;

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class TextClickableLabelRenderer : LabelRenderer
    {
        public TextClickableLabel TextClickableLabel
        {
            get { return Element as TextClickableLabel; }
        }
        /// <summary>
        /// The last non-blank label text; match indexes are applied as offsets into it.
        /// </summary>
        private string normalText;

        public TextClickableLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement is TextClickableLabel element)
            {
                // Blank text leaves the native control as it is. This path does not apply
                // LinkTextColor; only property changes do.
                if (!string.IsNullOrWhiteSpace(element.Text))
                {
                    normalText = element.Text;
                    if (Control != null)
                    {
                        var txtView = SetTextViewHTML(Control);
                        SetNativeControl(txtView);
                    }
                }

            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (TextClickableLabel != null && (e.PropertyName == TextClickableLabel.TextProperty.PropertyName ||
                                           e.PropertyName == "Renderer" ||
                                           e.PropertyName == TextClickableLabel.ClickableTextsProperty.PropertyName))
            {
                // Blank text keeps the previous spans and text.
                if (!string.IsNullOrWhiteSpace(TextClickableLabel.Text))
                {
                    normalText = TextClickableLabel.Text;
                    if (Control != null)
                    {

                        var txtView = SetTextViewHTML(Control);

                        txtView.SetLinkTextColor(TextClickableLabel.LinkTextColor.ToAndroid());

                        SetNativeControl(txtView);
                    }
                }

            }
        }

        protected Android.Widget.TextView SetTextViewHTML(Android.Widget.TextView textView)
        {
            var regexExtractedTexts = TextClickableLabel.GetClickableTexts();
            // If there are no matches, the text view is returned untouched and keeps the text set
            // by the base renderer.
            SpannableStringBuilder spanTxt = new SpannableStringBuilder(normalText);

            if (regexExtractedTexts != null && regexExtractedTexts.Count > 0)
            {
                foreach (Match match in regexExtractedTexts)
                {
                    string url = match.Value;
                    int startPosition = match.Index;
                    int endPosition = startPosition + match.Length;

                    var urlSpanNoUnderline = new URLSpanNoUnderline(match.Value, Element as TextClickableLabel);
                    // Each span covers [Index, Index + Length): a match at index 6 of length 5
                    // covers offsets 6 to 10. ExclusiveExclusive keeps text inserted at either
                    // edge outside the span.
                    spanTxt.SetSpan(urlSpanNoUnderline, startPosition, endPosition, SpanTypes.ExclusiveExclusive);

                    if (TextClickableLabel.LinkFontFamily != null && TextClickableLabel.LinkFontFamily.Length > 0)
                    {
                        try
                        {
                            // Only the part before the first "#" is used as the asset path, so
                            // "Fonts/a.ttf#A" loads "Fonts/a.ttf".
                            string[] spliiter = TextClickableLabel.LinkFontFamily.Split("#");

                            Typeface customFont = Typeface.CreateFromAsset(Context.Assets, spliiter[0]);
                            // If loading or applying the font throws, the error is swallowed and
                            // the link keeps the default typeface.
                            spanTxt.SetSpan(new TypefaceSpan(customFont), startPosition, endPosition, SpanTypes.ExclusiveExclusive);

                        }
                        catch (System.Exception)
                        {
                        }
                    }
                    textView.SetText(spanTxt, TextView.BufferType.Spannable);
                    // LinkMovementMethod is what sends taps on the spans to their OnClick.
                    textView.MovementMethod = new LinkMovementMethod();
                }
            }
            return textView;
        }

        /// <summary>
        /// The base span supplies the link's drawing, but OnClick is overridden, so a tap goes to
        /// the label with the matched text instead of being handled as a URL.
        /// </summary>
        public class URLSpanNoUnderline : URLSpan
        {
            private readonly string Text;
            private readonly TextClickableLabel Element;

            public URLSpanNoUnderline(string url, TextClickableLabel element) : base(url)
            {
                Element = element;
                Text = url;
            }
            public override void UpdateDrawState(TextPaint ds)
            {
                base.UpdateDrawState(ds);
                // Runs after the base has set the link color and underline, so IsUnderline decides
                // the underline.
                ds.UnderlineText = Element.IsUnderline;
            }

            public override void OnClick(View widget)
            {
                Element.TextClickedMethod(Text);
            }
        }
    }
}
