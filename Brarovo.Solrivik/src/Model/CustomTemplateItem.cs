/*
 * Turns a service CustomTemplate into ready-to-render HTML. The constructor rewrites the template
 * HTML in a fixed order. Root-relative image sources and CSS url() references get the base URL.
 * Main-route, https, mailto and tel links become ng-click calls. Inline style blocks are moved
 * into the CSS, fixed layout rules are appended, and HtmlUtils joins HTML, CSS and script into
 * RawContent. ComposeHtmlSource must be called afterwards to wrap RawContent with the framework
 * CSS and scripts in HtmlSource.
 */
using System;
using System.Text.RegularExpressions;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Model
{
    public class CustomTemplateItem : ObservableObject
    {
        /// <summary>
        /// Only a quoted src value starting with "/" matches, and the named group Url is group 1,
        /// so $1 in the replacement is the path after the slash. For example, src='/img/a.png'
        /// becomes src="BASE/img/a.png", always double-quoted.
        /// </summary>
        private const String REGEXP_HTML_IMGTAG_SRC = @"\bsrc\s*\=\s*[\x27\x22]/(?<Url>[^\x27\x22]*)[\x27\x22]";

        /// <summary>
        /// Captures what follows "#/main". For example, href="#/main/news" becomes
        /// ng-click="navigateToRoute('/news')".
        /// </summary>
        private const String REGEXP_HTML_ATAG_HREF_MAIN = @"\bhref\s*\=\s*[\x27\x22]#/main(?<Url>[^\x27\x22]*)[\x27\x22]";
        private const String REGEXP_HTML_ATAG_HREF_EXTERNAL = @"\bhref\s*\=\s*[\x27\x22]https(?<Url>[^\x27\x22]*)[\x27\x22]";
        private const String REGEXP_HTML_ATAG_HREF_MAILTO = @"\bhref\s*\=\s*[\x27\x22]mailto:(?<Url>[^\x27\x22]*)[\x27\x22]";
        /// <summary>
        /// Matches the ng-href attribute, not href. For example, ng-href="tel:123" becomes
        /// ng-click="openPhone('123')".
        /// </summary>
        private const String REGEXP_HTML_ATAG_NGHREF_TEL = @"\bng-href\s*\=\s*[\x27\x22]tel:(?<Url>[^\x27\x22]*)[\x27\x22]";

        /// <summary>
        /// The "[^&gt;]*" capture means a style block whose CSS contains "&gt;" (child
        /// selectors) is not matched and stays in the HTML.
        /// </summary>
        private const String REGEXP_HTML_STYLETAG_CSS = @"<style[^>]*>(?<Css>[^>]*)<\/style>";
        /// <summary>
        /// Captures only up to the closing quote, so the closing parenthesis after it stays in
        /// place. For example, url('/f/a.woff') becomes url("BASE/f/a.woff").
        /// </summary>
        private const String REGEXP_CSS_URL = @"\burl\s*\(\s*[\x27\x22]/(?<Url>[^\x27\x22]*)[\x27\x22]";

        //BBDD Model CustomTemplate
        private string date;
        private string titleRequired;
        private string subtitle;
        private string idCustomTemplate;
        private string title;
        private bool comentarios;
        private long resourcePrimKey;

        private string rawContent;

        private HtmlSource htmlSource;


        public string Date { get => date; set => SetProperty(ref date, value); }

        public string TitleRequired { get => titleRequired; set => SetProperty(ref titleRequired, value); }

        public string Subtitle { get => subtitle; set => SetProperty(ref subtitle, value); }

        public string IdCustomTemplate { get => idCustomTemplate; set => SetProperty(ref idCustomTemplate, value); }

        public string Title { get => title; set => SetProperty(ref title, value); }

        public bool Comentarios { get => comentarios; set => SetProperty(ref comentarios, value); }

        public long ResourcePrimKey { get => resourcePrimKey; set => SetProperty(ref resourcePrimKey, value); }
        public string RawContent { get => rawContent; set => SetProperty(ref rawContent, value); }
        public HtmlSource HtmlSource
        {
            get => htmlSource;
            private set => SetProperty(ref htmlSource, value);
        }

        private Logger Log = LoggerFactory.GetLogger(typeof(App));


        public CustomTemplateItem(CustomTemplate customTemplate)
        {
            // With no template or no HTML every property stays at its default and RawContent is
            // null, so a later ComposeHtmlSource leaves HtmlSource null.
            if (customTemplate == null || customTemplate.Html == null)
            {
                return;
            }

            Date = customTemplate.Date;
            TitleRequired = customTemplate.TitleRequired;
            Subtitle = customTemplate.Subtitle;
            IdCustomTemplate = customTemplate.Id;
            // A blank or whitespace title falls back to the localized resource text.
            Title = String.IsNullOrWhiteSpace(customTemplate.Title) ? TextResources.inet_title : customTemplate.Title;
            Comentarios = customTemplate.Comentarios;
            ResourcePrimKey = customTemplate.ResourcePrimKey;

            // The steps mutate the caller's CustomTemplate. The CSS URL rewrite runs after
            // extraction so it also covers style-block CSS. The style tags are deleted only after
            // extraction, since deleting first would lose their CSS.
            customTemplate.Html = ReplaceUrls(customTemplate.Html);
            customTemplate.Css += ExtractStyleCss(customTemplate.Html);
            // Appended last, so these fixed rules follow all template and style-block CSS.
            customTemplate.Css += AddCssProperties();
            customTemplate.Css = ReplaceCssProperties(customTemplate.Css);
            customTemplate.Html = DeleteStyleCss(customTemplate.Html);

            RawContent = HtmlUtils.ComposeHtml(customTemplate.Html, customTemplate.Css, customTemplate.Script);
        }


        public void ComposeHtmlSource()
        {
            // Any exception from the builder is logged and leaves HtmlSource unchanged.
            try
            {
                if (RawContent != null)
                {
                    HtmlSource htmlSource = new HtmlSourceBuilder(RawContent)
                        .WithFormsCss()
                        .WithCustomTemplateController()
                        .WithNgHtmlCompileJS()
                        .WithAngularJS()
                        .WithVendorCss()
                        .WithJQuery();
                    HtmlSource = htmlSource;
                }
            }
            catch (Exception e)
            {
                Log.WriteLine(e.ToString());
            }
        }

        private string ReplaceUrls(string html)
        {
            String htmlCopy = html;
            htmlCopy = Regex.Replace(htmlCopy, REGEXP_HTML_IMGTAG_SRC, "src=\"" + RouterUtils.GetBaseUrl() + "/$1\"");
            // Only on iOS is the HTML passed through the authentication URL insertion, and only
            // after the src paths have been made absolute.
            if(Device.RuntimePlatform == Device.iOS)
            {
                htmlCopy = RouterUtils.InsertAutheticationUrlsContent(htmlCopy);
            }
            htmlCopy = Regex.Replace(htmlCopy, REGEXP_HTML_ATAG_HREF_MAIN, " ng-click=\"navigateToRoute('$1')\"");
            htmlCopy = Regex.Replace(htmlCopy, REGEXP_HTML_ATAG_HREF_EXTERNAL, " ng-click=\"showExternalWeb('https$1', '', false, false, false)\"");
            htmlCopy = Regex.Replace(htmlCopy, REGEXP_HTML_ATAG_HREF_MAILTO, " ng-click=\"openMail('$1')\"");
            htmlCopy = Regex.Replace(htmlCopy, REGEXP_HTML_ATAG_NGHREF_TEL, " ng-click=\"openPhone('$1')\"");

            return htmlCopy;
        }       

        private string ExtractStyleCss(string html)
        {
            String css = String.Empty;
            MatchCollection matches = Regex.Matches(html, REGEXP_HTML_STYLETAG_CSS);
            foreach (Match match in matches)
            {
                // Each block's CSS is prefixed with a space. For example, two blocks "a{}" and
                // "b{}" yield " a{} b{}".
                if (match.Groups[1] != null)
                {
                    css += " " + match.Groups[1].Value.ToString();
                }
            }

            return css;
        }

        private string DeleteStyleCss(string html)
        {
            return Regex.Replace(html, REGEXP_HTML_STYLETAG_CSS, "");
        }

        private string AddCssProperties()
        {
            return String.Empty +
                "body { height: max-content; margin-bottom: 40;} " +
                "table { text-align: center; }";
        }

        private string ReplaceCssProperties(string css)
        {
            return Regex.Replace(css, REGEXP_CSS_URL, " url(\"" + RouterUtils.GetBaseUrl() + "/$1\"");
            
        }
    }
}
