/*
 * Renders an HTML label on Android by turning the element's markup into a spanned string and
 * applying it to the native TextView. CreateAttributedString rewrites list and paragraph tags and
 * parses the result with Html.FromHtml, with ImageGetterContent supplying images and
 * HtmlTagHandler handling tags. It then applies colors, line limits, spacing and link handling,
 * and runs on element change and whenever Text, Color or ColorLinks change. OnLayoutChangeListener
 * and GlobalLayoutListenerContent shorten text that exceeds MaxLines so it ends in "...".
 */
using System;
using System.ComponentModel;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Widget;
using Android.Views;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Brarovo.Solrivik.Droid.Utils;
using Java.Lang;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.PlatformConfiguration;
using Color = Xamarin.Forms.Color;
using LinearLayout = Android.Widget.LinearLayout;
using Build = Android.OS.Build;
using Math = System.Math;
using HtmlOptionsForAndroidType = Brarovo.Solrivik.Comun.Enums.HtmlOptionsForAndroidType;
using Uri = Android.Net.Uri;
using WebView = Android.Webkit.WebView;
using WebUtility = System.Net.WebUtility;

namespace Brarovo.Solrivik.Droid.Renderers
{

    public class HtmlLabelRendererContent : LabelRenderer
    {
        /// <summary>
        /// Kept so the next CreateAttributedString call can remove the tail-truncation listener
        /// before it may add a new one.
        /// </summary>
        OnLayoutChangeListener onLayoutChangeListener;

        public HtmlLabelRendererContent(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Label> e)
        {
            base.OnElementChanged(e);
            CreateAttributedString(Element);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e != null && (e.PropertyName == Label.TextProperty.PropertyName 
                || e.PropertyName == HtmlLabelContent.ColorProperty.PropertyName
                || e.PropertyName == HtmlLabelContent.ColorLinksProperty.PropertyName))
            {
                CreateAttributedString(Element);
            }
        }

        void CreateAttributedString(Xamarin.Forms.Label element)
        {
            // Removing the previous listener first stops repeated rebuilds from stacking listeners
            // that would each cut the text.
            if (onLayoutChangeListener != null)
            {
                Control.RemoveOnLayoutChangeListener(onLayoutChangeListener);
            }

            var label = (HtmlLabelContent)element;

            if (label?.Text == null)
            {
                return;
            }

            // Renaming ul, ol and li in both opening and closing tags, e.g. "<ul><li>A</li></ul>"
            // to "<ulc><lic>A</lic></ulc>", keeps Html.FromHtml from applying its own list
            // handling and passes them to the tag handler as unknown tags. A paragraph such as
            // "<p>Hi</p>" becomes "<span>Hi</span><p></p>".
            string htmlParsed = element.Text
                .Replace("ul>", "ulc>")
                .Replace("ol>", "olc>")
                .Replace("li>", "lic>")
                .Replace("<p", "<span")
                .Replace("</p>", "</span><p></p>");

            // Entities are decoded before upper-casing, so "&amp;" becomes "&" rather than
            // "&AMP;".
            if (label.MayusHtmlText)
            {
                htmlParsed = WebUtility.HtmlDecode(htmlParsed);
                htmlParsed = htmlParsed.ToUpper();
            }

            // API 24 and later take the FromHtml flag from ConvertHtmlOptionsAndroid, and older
            // versions use the overload without flags.
            var formattedString = Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.N ?
                Html.FromHtml(htmlParsed, ConvertHtmlOptionsAndroid(label.HtmlOptionsAndroid), new ImageGetterContent(),  new HtmlTagHandler())
                : Html.FromHtml(htmlParsed,  new ImageGetterContent(),  new HtmlTagHandler());

            // Text and link colors come from the label only when a theme is applied; otherwise
            // both are black.
            Control.SetTextColor(label.ThemeIsApplied ? label.Color.ToAndroid() : Color.Black.ToAndroid());
            // A line limit applies only for positive Lines. With tail truncation, a listener is
            // also added that cuts the text to end in "..." after layout.
            if (label.Lines > 0)
            {
                Control.SetMaxLines(label.Lines);
                if(label.LineBreakMode == LineBreakMode.TailTruncation)
                { 
                    onLayoutChangeListener = new OnLayoutChangeListener();
                    Control.AddOnLayoutChangeListener(onLayoutChangeListener);
                }
            }
            Control.SetHorizontallyScrolling(false);

            // A spacing of 1 leaves the default. Any other value is used as the line-height
            // multiplier, with 1 pixel added.
            if (label.LineSpacing != 1)
            {
                Control.SetLineSpacing(1, label.LineSpacing);
            }

            // FromHtml can leave newlines after block tags. One is removed here, and a second one
            // before API 24, so "Hi\n\n" ends as "Hi" there.
            SpannableStringBuilder stringBuilder = RemoveEndLineBreak(new(formattedString));
            if (Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.N)
            {
                stringBuilder = RemoveEndLineBreak(stringBuilder);
            }

            Control.SetText(stringBuilder, TextView.BufferType.Spannable);
            Control.SetLinkTextColor(label.ThemeIsApplied ? label.ColorLinks.ToAndroid() : Color.Black.ToAndroid());
            // Only non-clickable labels get InetLinkMovementMethod.Instance as their movement
            // method.
            if (!label.IsClickable)
            {
                Control.MovementMethod = InetLinkMovementMethod.Instance;
            }
            label?.RaiseOnHtmlCreationFinished();
        }
        
        /// <summary>
        /// Deletes a single trailing '\n' in place and returns the same builder; empty text passes
        /// through unchanged.
        /// </summary>
        private static SpannableStringBuilder RemoveEndLineBreak(SpannableStringBuilder text) 
        {
            if (text.Length() > 0 && text.CharAt(text.Length() - 1) == '\n')
            {
                text.Delete(text.Length() - 1, text.Length());
            }

            return text;
        }

        /// <summary>
        /// Maps each listed option to the Android flag of the same name. Unlisted values fall back
        /// to ModeCompact, and only one flag is ever returned.
        /// </summary>
        public static FromHtmlOptions ConvertHtmlOptionsAndroid(HtmlOptionsForAndroidType option)
        {
            switch (option)
            {
                case HtmlOptionsForAndroidType.ModeCompact:
                    return FromHtmlOptions.ModeCompact;
                case HtmlOptionsForAndroidType.ModeLegacy:
                    return FromHtmlOptions.ModeLegacy;
                case HtmlOptionsForAndroidType.OptionUseCssColors:
                    return FromHtmlOptions.OptionUseCssColors;
                case HtmlOptionsForAndroidType.SeparatorLineBreakBlockquote:
                    return FromHtmlOptions.SeparatorLineBreakBlockquote;
                case HtmlOptionsForAndroidType.SeparatorLineBreakDiv:
                    return FromHtmlOptions.SeparatorLineBreakDiv;
                case HtmlOptionsForAndroidType.SeparatorLineBreakHeading:
                    return FromHtmlOptions.SeparatorLineBreakHeading;
                case HtmlOptionsForAndroidType.SeparatorLineBreakList:
                    return FromHtmlOptions.SeparatorLineBreakList;
                case HtmlOptionsForAndroidType.SeparatorLineBreakListItem:
                    return FromHtmlOptions.SeparatorLineBreakListItem;
                case HtmlOptionsForAndroidType.SeparatorLineBreakParagraph:
                    return FromHtmlOptions.SeparatorLineBreakParagraph;
            }
            return FromHtmlOptions.ModeCompact;
        }
    }

    /// <summary>
    /// Supplies drawables for img tags while Html.FromHtml parses. A failure inside the lookup
    /// yields an invisible transparent drawable, so parsing goes on.
    /// </summary>
    public class ImageGetterContent : Java.Lang.Object, Html.IImageGetter
    {
        public Drawable GetDrawable(string source)
        {
            Drawable drawable = null;
            try
            {
                if (source.Contains("data:image"))
                {
                    // For a data URI, the text after the first comma is decoded as base64; e.g.
                    // "data:image/png;base64,XYZ" gives "XYZ".
                    string imageData = source.Split(",")[1];

                    byte[] imageAsBytes = Base64.Decode(imageData, 0);
                    if (imageAsBytes != null && imageAsBytes.Length > 0)
                    {
                        drawable = new BitmapDrawable(Android.App.Application.Context.Resources, BitmapFactory.DecodeByteArray(imageAsBytes, 0, imageAsBytes.Length));
                    }
                }
                else
                {
                    // Any other source is downloaded synchronously on the thread running FromHtml.
                    drawable = new BitmapDrawable(Android.App.Application.Context.Resources, GetImageBitmapFromUrl(source));
                }
            }
            catch (System.Exception)
            {
                drawable = new ColorDrawable(Android.Graphics.Color.Transparent);
                drawable.SetVisible(false, false);
                return drawable;
            }

            // Bounds are set from the intrinsic size because FromHtml draws a drawable only within
            // its bounds.
            drawable.SetBounds(1, 1, drawable.IntrinsicWidth, drawable.IntrinsicHeight);
            drawable.SetVisible(true, true);
            return drawable;
        }

        /// <summary>
        /// An empty download gives a null bitmap, as does data that BitmapFactory cannot decode.
        /// </summary>
        private Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;

            using (System.Net.WebClient webClient = new System.Net.WebClient())
            {
                var headers = webClient.Headers;
                // GraphQL URLs get an Authorization header: the bearer value when
                // Globals.IsOpenAMoAuth is set, otherwise the basic value.
                if (RouterUtils.IsGraphQLUrl(url) && Globals.IsOpenAMoAuth)
                {
                    headers.Add(System.Net.HttpRequestHeader.Authorization.ToString(), CredentialsService.AuthenticationBearerHeaderValue?.ToString());
                }
                else if (RouterUtils.IsGraphQLUrl(url))
                {
                    headers.Add(System.Net.HttpRequestHeader.Authorization.ToString(), CredentialsService.AuthenticationBasicHeaderValue?.ToString());
                }
                // For GraphQL URLs, the site header and Accept-Language are added only when a
                // current site value exists.
                if (RouterUtils.IsGraphQLUrl(url) && SiteHeadersGlobals.CurrentSiteValue != null)
                {
                    headers.Add(SiteHeadersGlobals.Name, SiteHeadersGlobals.CurrentSiteValue);
                    headers.Add("Accept-Language", LocalizeService.GetLocale());
                }
                webClient.Headers = headers;

                byte[] imageBytes = webClient.DownloadData(url);
                if (imageBytes != null && imageBytes.Length > 0)
                {
                    imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                }
            }

            return imageBitmap;
        }
    }

    /// <summary>
    /// Shortens a TextView once, on the next global layout, to MaxLines ending in "...". The result
    /// is a plain string, so any spans are lost.
    /// </summary>
    public class GlobalLayoutListenerContent : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private readonly TextView textView;
        public GlobalLayoutListenerContent(TextView tv)
        {
            textView = tv;
        }

        public void OnGlobalLayout()
        {
            var view = textView.ViewTreeObserver;
            // Removing itself first makes the listener run only once.
            view.RemoveOnGlobalLayoutListener(this);

            if (textView.LineCount > textView.MaxLines)
            {
                int end = textView.Layout.GetLineEnd(textView.MaxLines - 1);
                end -= 3;
                if (end < 0)
                {
                    end = 0;
                }
                string partial = textView.Text.Substring(0, end) + "...";
                textView.Text = partial;
            }
        }
    }

    /// <summary>
    /// Stays registered, so it checks again after every layout change of its TextView.
    /// </summary>
    class OnLayoutChangeListener : Java.Lang.Object, Android.Views.View.IOnLayoutChangeListener
    {
        public void OnLayoutChange(Android.Views.View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom)
        {
            if(!(v is Android.Widget.TextView tv))
            {
                return;
            }
            // All-zero bounds mean the view has not been laid out yet.
            if (left == 0 && top == 0 && right == 0 && bottom == 0)
            {
                return;
            }
            if (tv.LineCount > tv.MaxLines)
            {
                int end = tv.Layout.GetLineEnd(tv.MaxLines - 1);
                end -= 3;
                if (end < 0)
                {
                    end = 0;
                }
                // SubSequenceFormatted keeps spans, so links and styles survive in the shortened
                // text.
                var partial = new SpannableStringBuilder(tv.TextFormatted.SubSequenceFormatted(0, end));
                partial.Append("...");
                tv.SetText(partial, TextView.BufferType.Spannable);
            }
        }
    }
}
