using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Brarovo.Solrivik.Comun.Utils
{
    public static class HtmlUtils
    {
        /// <summary>
        /// Elements a text label cannot show; HTML holding any of them needs a web view.
        /// </summary>
        private static readonly string[] ComplexTags = { "table", "iframe", "img", "video", "audio", "script", "style", "ul", "ol", "form", "object", "embed", "svg" };

        /// <summary>
        /// Inserts element inside the first tagName element of html: as its last child (right
        /// before its closing tag) when append is true, so chained calls keep their order; as its
        /// first child otherwise. Without such an element, one holding the new element is added at
        /// the start of the document (after the opening html tag, if any).
        /// </summary>
        public static void InsertElement(ref StringBuilder html, string element, string tagName, bool append)
        {
            var text = html.ToString();
            var opening = Regex.Match(text, "<" + tagName + @"(\s[^>]*)?>", RegexOptions.IgnoreCase);
            if (!opening.Success)
            {
                var documentStart = Regex.Match(text, @"<html(\s[^>]*)?>", RegexOptions.IgnoreCase);
                var index = documentStart.Success ? documentStart.Index + documentStart.Length : 0;
                html.Insert(index, "<" + tagName + ">" + element + "</" + tagName + ">");
                return;
            }

            if (!append)
            {
                html.Insert(opening.Index + opening.Length, element);
                return;
            }

            var closingIndex = text.IndexOf("</" + tagName, opening.Index + opening.Length, System.StringComparison.OrdinalIgnoreCase);
            html.Insert(closingIndex >= 0 ? closingIndex : text.Length, element);
        }

        /// <summary>
        /// Every tagName tag in the text, as written (e.g. "&lt;img src=\"a.png\"/&gt;" or
        /// "&lt;br&gt;"), in the order they appear.
        /// </summary>
        public static IList<string> GetTags(this string html, string tagName)
        {
            if (string.IsNullOrEmpty(html))
            {
                return new List<string>();
            }

            return Regex.Matches(html, "<" + tagName + @"\b[^>]*>", RegexOptions.IgnoreCase)
                .Cast<Match>()
                .Select(match => match.Value)
                .ToList();
        }

        /// <summary>
        /// True when the HTML holds an element a label cannot show (tables, images, frames,
        /// media, lists, scripts...).
        /// </summary>
        public static bool IsHtmlComplex(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return false;
            }

            return ComplexTags.Any(tag => Regex.IsMatch(html, "<" + tag + @"\b", RegexOptions.IgnoreCase));
        }

        /// <summary>
        /// A whole page from a body, its CSS and its script.
        /// </summary>
        public static string ComposeHtml(string html, string css, string script)
        {
            var page = new StringBuilder();
            page.Append("<html><head><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\">");
            if (!string.IsNullOrEmpty(css))
            {
                page.Append("<style>").Append(css).Append("</style>");
            }
            page.Append("</head><body>").Append(html);
            if (!string.IsNullOrEmpty(script))
            {
                page.Append("<script>").Append(script).Append("</script>");
            }
            page.Append("</body></html>");
            return page.ToString();
        }

        /// <summary>
        /// A whole page from a body, linking the given script and stylesheet addresses in its head.
        /// </summary>
        public static string ComposeHtmlWithScripts(string body, IEnumerable<string> scripts, IEnumerable<string> styles)
        {
            var page = new StringBuilder();
            page.Append("<html><head><meta name=\"viewport\" content=\"width=device-width, initial-scale=1\">");
            foreach (var style in styles ?? Enumerable.Empty<string>())
            {
                page.Append("<link rel=\"stylesheet\" href=\"").Append(style).Append("\">");
            }
            foreach (var script in scripts ?? Enumerable.Empty<string>())
            {
                page.Append("<script src=\"").Append(script).Append("\"></script>");
            }
            page.Append("</head><body>").Append(body).Append("</body></html>");
            return page.ToString();
        }
    }
}
