/*
 * Prepares an infographic for display as HTML. The constructor copies the record's metadata,
 * rewrites image URLs in the body, resolves script and style file paths to URIs and merges all
 * three into RawContent. ComposeHtmlSource must be called afterwards to turn that raw HTML into
 * the bindable HtmlSource, which the constructor never sets.
 */
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Localization;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Model
{
    public class InfographicItem : ObservableObject
    {
        private Logger Log = LoggerFactory.GetLogger(typeof(App));

        /// <summary>
        /// Matches a src attribute whose single- or double-quoted value starts with a slash, and
        /// captures the rest of the path as Url. Values that start with a scheme or any other
        /// character do not match.
        /// </summary>
        private const string REGEXP_HTML_IMGTAG_SRC = @"\bsrc\s*\=\s*[\x27\x22]/(?<Url>[^\x27\x22]*)[\x27\x22]";
        private const string REGEXP_HTML_ATAG_HREF_MAIN = @"\bhref\s*\=\s*[\x27\x22]#/main(?<Url>[^\x27\x22]*)[\x27\x22]";
        private const string REGEXP_HTML_ATAG_HREF_EXTERNAL = @"\bhref\s*\=\s*[\x27\x22]https(?<Url>[^\x27\x22]*)[\x27\x22]";
        private const string REGEXP_HTML_ATAG_HREF_MAILTO = @"\bhref\s*\=\s*[\x27\x22]mailto:(?<Url>[^\x27\x22]*)[\x27\x22]";
        private const string REGEXP_HTML_STYLETAG_CSS = @"<style.*>(?<Css>[^>]*)<\/style>";
        private const string REGEXP_CSS_URL = @"\burl\s*\(\s*[\x27\x22]/(?<Url>[^\x27\x22]*)[\x27\x22]";

        public string Date { get => date; set => SetProperty(ref date, value); }
        public string IdInfographic { get => idInfographic; set => SetProperty(ref idInfographic, value); }
        public string TitleRequired { get => titleRequired; set => SetProperty(ref titleRequired, value); }
        public string Title { get => title; set => SetProperty(ref title, value); }
        public string Sumary { get => sumary; set => SetProperty(ref sumary, value); }
        public string Body { get => body; set => SetProperty(ref body, value); }
        public string Order { get => order; set => SetProperty(ref order, value); }
        public IList<string> Styles { get => styles; set => SetProperty(ref styles, value); }
        public IList<string> Scripts { get => scripts; set => SetProperty(ref scripts, value); }
        public long ResourcePrimKey { get => resourcePrimKey; set => SetProperty(ref resourcePrimKey, value); }
        public string RawContent { get => rawContent; set => SetProperty(ref rawContent, value); }
        public HtmlSource HtmlSource { get => htmlSource; private set => SetProperty(ref htmlSource, value); }

        private string date;
        private string idInfographic;
        private string titleRequired;
        private string title;
        private string sumary;
        private string body;
        private string order;
        private IList<string> styles;
        private IList<string> scripts;
        private long resourcePrimKey;
        private string rawContent;
        private HtmlSource htmlSource;

        public InfographicItem(Infographic infographic)
        {
            // Without a record or a body nothing is copied, so every string stays null and
            // ResourcePrimKey stays 0.
            if (infographic == null || infographic.Body == null)
            {
                return;
            }
            
            Date = infographic.Date;
            TitleRequired = infographic.TitleRequired;
            Sumary = infographic.Sumary;
            IdInfographic = infographic.Id;
            // A null, empty or whitespace-only title falls back to the localized default.
            Title = string.IsNullOrWhiteSpace(infographic.Title) ? TextResources.inet_title : infographic.Title;
            ResourcePrimKey = infographic.ResourcePrimKey;
            // The rewritten body is also written back to the source infographic, so the caller's
            // record changes too.
            Body = infographic.Body = ReplaceUrls(infographic.Body);
            Scripts = infographic.Scripts.Select(s => RouterUtils.GetUriFromPath(s.File)).ToList();
            Styles = infographic.Styles.Select(s => RouterUtils.GetUriFromPath(s.File)).ToList();
            // Must run after the lines above, because it uses the rewritten Body and the resolved
            // Scripts and Styles.
            RawContent = HtmlUtils.ComposeHtmlWithScripts(Body, Scripts, Styles);
        }

        /// <summary>
        /// Compose the HtmlSourceBuilder with the raw content
        /// </summary>
        public void ComposeHtmlSource()
        {
            // A failure while building the source is logged and swallowed. HtmlSource then keeps
            // its previous value, which is null on the first call.
            try
            {
                HtmlSource = new HtmlSourceBuilder(RawContent);
            }
            catch (Exception ex)
            {
                Log.WriteLine(ex.ToString());
            }
        }
        
        private string ReplaceUrls(string html)
        {
            string htmlReplaced = html;
            // Each root-relative src becomes absolute against the base URL, and its quotes are
            // turned into double quotes. For example, src='/img/a.png' becomes src with the base
            // URL followed by /img/a.png. Here $1 is the only group, the named Url group.
            htmlReplaced = Regex.Replace(htmlReplaced, REGEXP_HTML_IMGTAG_SRC, @"src=""" + RouterUtils.GetBaseUrl() + @"/$1""");
            // Only on iOS is the HTML also passed through
            // RouterUtils.InsertAutheticationUrlsContent, after the src rewrite.
            if (Device.RuntimePlatform == Device.iOS)
            {
                htmlReplaced = RouterUtils.InsertAutheticationUrlsContent(htmlReplaced);
            }
            return htmlReplaced;
        }
    }
}
