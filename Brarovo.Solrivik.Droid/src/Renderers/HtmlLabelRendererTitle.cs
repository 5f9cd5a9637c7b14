/*
 * Renders HtmlLabelTitle text as Android HTML: the Forms text is adjusted, parsed with
 * Html.FromHtml into styled spans, trimmed of trailing line breaks and set on the native TextView.
 * CreateAttributedString runs when the element changes and on each Text change, and also applies
 * colour, line limit, line spacing and link handling. ImageGetter is handed to the parser to fetch
 * each image source over HTTP, adding authorization, site and language headers for GraphQL URLs.
 * GlobalLayoutListener is attached when a line limit with tail truncation is set; it waits for the
 * first layout and then cuts the text to the visible lines followed by "...".
 */
using System;
using System.ComponentModel;
using System.Net;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Enums;
using Brarovo.Solrivik.Droid.Renderers;
using Brarovo.Solrivik.Droid.Utils;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Java.Lang;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ContentTypes = Brarovo.Solrivik.Comun.Utils.ContentTypes;
using Label = Xamarin.Forms.Label;
using Exception = System.Exception;
using Object = Java.Lang.Object;
using ValueType = System.ValueType;

[assembly: ExportRenderer(typeof(HtmlLabelTitle), typeof(HtmlLabelRendererTitle))]

namespace Brarovo.Solrivik.Droid.Renderers
{
    public class HtmlLabelRendererTitle : LabelRenderer
    {
        public HtmlLabelRendererTitle(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            CreateAttributedString(Element);
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e?.PropertyName == Label.TextProperty.PropertyName)
            {
                CreateAttributedString(Element);
            }
        }

        private void CreateAttributedString(Xamarin.Forms.Label element)
        {
            var labelRenderer = (HtmlLabelTitle)element;

            if (labelRenderer?.Text == null)
                return;

            // Renaming the list tags, e.g. "<ul><li>A</li></ul>" to "<ulc><lic>A</lic></ulc>",
            // keeps FromHtml from handling them as its own list tags, so they reach HtmlTagHandler
            // as unknown tags instead.
            var text = element.Text.Replace("ul>", "ulc>").Replace("ol>", "olc>").Replace("li>", "lic>");
            if (labelRenderer.MayusHtmlText)
            {
                // Entities are decoded before upper-casing so names such as &amp; are resolved
                // while still lower case.
                text = WebUtility.HtmlDecode(text);
                text = text.ToUpper();
            }

#pragma warning disable 618
            // The overload taking FromHtmlOptions exists only from API 24 (N); older devices use
            // the legacy overload, and warning 618 is silenced for that obsolete call.
            var spanned = global::Android.OS.Build.VERSION.SdkInt >= global::Android.OS.BuildVersionCodes.N ?
                global::Android.Text.Html.FromHtml(text, ConvertHtmlOptionsAndroid(labelRenderer.HtmlOptionsAndroid), new ImageGetter(), new HtmlTagHandler())
                : global::Android.Text.Html.FromHtml(text, new ImageGetter(), new HtmlTagHandler());
#pragma warning restore 618
                    
            labelRenderer.TextColor = labelRenderer.Color;

            if (labelRenderer.Lines > 0)
            {
                Control.SetMaxLines(labelRenderer.Lines);

                // The line count is only known after layout, so tail truncation is done by a
                // one-shot layout listener rather than here.
                if(labelRenderer.LineBreakMode == LineBreakMode.TailTruncation)
                {
                    var vto = Control.ViewTreeObserver;
                    vto.AddOnGlobalLayoutListener(new GlobalLayoutListener(Control));
                }
            }

            Control.SetHorizontallyScrolling(false);

            // A spacing of 1 keeps the TextView's default; any other value becomes the multiplier,
            // with 1 extra pixel added.
            if (labelRenderer.LineSpacing != 1f)
            {
                Control.SetLineSpacing(add: 1f, mult: labelRenderer.LineSpacing);
            }
            
            // One trailing newline is removed on every version and a second one below API 24, e.g.
            // "Hi\n\n" becomes "Hi\n" on API 24+ and "Hi" before it.
            SpannableStringBuilder noEndLineBreak = RemoveEndLineBreak(new SpannableStringBuilder(spanned));
            if(global::Android.OS.Build.VERSION.SdkInt < global::Android.OS.BuildVersionCodes.N)
            {
                noEndLineBreak = RemoveEndLineBreak(noEndLineBreak);
            }
            
            Control.SetText(noEndLineBreak, TextView.BufferType.Spannable);

            // LinkMovementMethod is what makes link spans from the parsed HTML respond to taps.
            if ( !labelRenderer.IsClickable )
            {
                Control.MovementMethod = LinkMovementMethod.Instance;
            }            
        }

        /// <summary>
        /// Edits the builder in place and returns it; an empty builder or one not ending in '\n'
        /// comes back unchanged, and at most one character is removed per call.
        /// </summary>
        private static SpannableStringBuilder RemoveEndLineBreak(SpannableStringBuilder text)
        {
            if (text.Length() > 0)
            {
                if (text.CharAt(text.Length() - 1) == '\n')
                {
                    text.Delete(text.Length() - 1, text.Length());
                }
            }
            return text;
        }

        /// <summary>
        /// Each enum value maps to a single FromHtmlOptions flag, never a combination; values not
        /// listed fall back to ModeCompact, the same as All.
        /// </summary>
        private FromHtmlOptions ConvertHtmlOptionsAndroid(HtmlOptionsForAndroidType option)
        {
            switch (option)
            {
                case HtmlOptionsForAndroidType.All:
                    return FromHtmlOptions.ModeCompact;
                case HtmlOptionsForAndroidType.Default:
                    return FromHtmlOptions.ModeLegacy;
                case HtmlOptionsForAndroidType.Normal:
                    return FromHtmlOptions.OptionUseCssColors;
                case HtmlOptionsForAndroidType.NoImages:
                    return FromHtmlOptions.SeparatorLineBreakBlockquote;
                case HtmlOptionsForAndroidType.Paragraphs:
                    return FromHtmlOptions.SeparatorLineBreakDiv;
                case HtmlOptionsForAndroidType.Headings:
                    return FromHtmlOptions.SeparatorLineBreakHeading;
                case HtmlOptionsForAndroidType.TextStyle:
                    return FromHtmlOptions.SeparatorLineBreakList;
                case HtmlOptionsForAndroidType.Colors:
                    return FromHtmlOptions.SeparatorLineBreakListItem;
                case HtmlOptionsForAndroidType.Dom:
                    return FromHtmlOptions.SeparatorLineBreakParagraph;
                default:
                    return FromHtmlOptions.ModeCompact;
            }
        }
    }

    public class ImageGetter : Object, global::Android.Text.Html.IImageGetter
    {
        /// <summary>
        /// FromHtml calls this for each image tag, and the download below runs synchronously inside
        /// that call.
        /// </summary>
        public global::Android.Graphics.Drawables.Drawable GetDrawable(string source)
        {
            global::Android.Graphics.Drawables.Drawable imageDrawable = null;
            try
            {
                imageDrawable = new global::Android.Graphics.Drawables.BitmapDrawable(Forms.Context.Resources, GetImageBitmapFromUrl(source));

            }
            catch (Exception)
            {
                // Any failure, such as a network or decode error, yields an invisible transparent
                // drawable so the rest of the text is still parsed.
                imageDrawable = new global::Android.Graphics.Drawables.ColorDrawable(global::Android.Graphics.Color.Transparent);
                imageDrawable.SetVisible(false, false);
                return imageDrawable;
            }
            imageDrawable.SetBounds(1, 1, imageDrawable.IntrinsicWidth, imageDrawable.IntrinsicHeight);
            imageDrawable.SetVisible(true, true);
            return imageDrawable;
        }

        private Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;
            using (var webClient = new WebClient())
            {
                var headers = webClient.Headers;
                // Only GraphQL URLs get credentials: a bearer value when IsOpenAMoAuth is set,
                // otherwise basic; other URLs are requested with no added headers.
                if (RouterUtils.IsGraphQLUrl(url) && Globals.IsOpenAMoAuth)
                {
                    headers.Add(HttpRequestHeader.Authorization.ToString(), CredentialsService.AuthenticationBearerHeaderValue?.ToString());
                }
                else if (RouterUtils.IsGraphQLUrl(url))
                {
                    headers.Add(HttpRequestHeader.Authorization.ToString(), CredentialsService.AuthenticationBasicHeaderValue?.ToString());
                }

                // Site and language headers are added only for GraphQL URLs and only when a
                // current site value exists.
                if (RouterUtils.IsGraphQLUrl(url) && SiteHeadersGlobals.CurrentSiteValue != null)
                {
                    headers.Add(SiteHeadersGlobals.Name, SiteHeadersGlobals.CurrentSiteValue);
                    headers.Add("Accept-Language", LocalizeService.GetLocale());
                }

                webClient.Headers = headers;
                var imageBytes = webClient.DownloadData(url);
                if (imageBytes != null && imageBytes.Length > 0)
                {
                    imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                }
            }
            return imageBitmap;
        }
    }

    public class GlobalLayoutListener : Object, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private readonly TextView textView;

        public GlobalLayoutListener(TextView tv)
        {
            textView = tv;
        }

        public void OnGlobalLayout()
        {
            var vto = textView.ViewTreeObserver;
            // Removing itself first makes this run once, so the SetText below, which causes
            // another layout, does not trim again.
            vto.RemoveGlobalOnLayoutListener(this);

            if (textView.LineCount > textView.MaxLines)
            {
                // Example: with MaxLines 2 and the second line ending at offset 80, the kept text
                // is 77 characters plus "...", so the ellipsis takes the place of the cut
                // characters; a very short line clamps the offset at 0.
                var lineEnd = textView.Layout.GetLineEnd(textView.MaxLines - 1);

                //Correction + '...'
                lineEnd = lineEnd - 3;
                if (lineEnd < 0)
                    lineEnd = 0;

                var newText = new SpannableStringBuilder(textView.TextFormatted.SubSequenceFormatted(0, lineEnd)).Append(new Java.Lang.String("..."));
                textView.SetText(newText, TextView.BufferType.Spannable);
            }
        }
    }
}
