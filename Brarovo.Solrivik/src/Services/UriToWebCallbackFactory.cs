/*
 * Maps a URI to the IWebCallback that performs it. The checks run in a fixed order: a gap-iab
 * open-file host, a gap-iab open-page host, the external-app schemes, and then a "download"
 * substring. A null URI or one that matches nothing yields an EmptyCallback. For gap-iab URIs the
 * arguments are the double-quoted strings found in the decoded second path segment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Model;
using Brarovo.Solrivik.Utils;
using static System.Text.RegularExpressions.Regex;
using static Brarovo.Solrivik.Services.ActionableUriService.ActionableUriServiceConstants;
using static Brarovo.Solrivik.Comun.Utils.StringExtensions;

namespace Brarovo.Solrivik.Services
{
    public static class UriToWebCallbackFactory
    {
        public static IWebCallback CreateWebCallback(Uri uri)
        {
            var result = new EmptyCallback() as IWebCallback;
            if (uri != null)
            {
                if (IsOpenFileUri(uri))
                {
                    // For a decoded segment such as "report.pdf","files/report.pdf", the
                    // parameters are report.pdf and files/report.pdf, used as name and path. Fewer
                    // than two parameters leaves the EmptyCallback.
                    var parameters = ExtractParameters(uri.Segments[1].ToStringDecoded());
                    if (parameters != null && parameters.Count > 1)
                    {
                        result = CreateOpenFileWebCallback(new FileData(parameters[0], parameters[1]));
                    }
                }
                else if (IsOpenAppPageUri(uri))
                {
                    var parameters = ExtractParameters(uri.Segments[1].ToStringDecoded());
                    if (parameters.IsNotNullOrEmpty())
                    {
                        // Only the first quoted value is used, as the page to show.
                        result = new ShowPageCallback(parameters[0]);
                    }
                }
                else if (IsOpenExternalAppUri(uri))
                {
                    result = CreateOpenExternalAppWebCallback(uri);
                }
                else if (IsDownloadableFile(uri))
                {
                    result = new DownloadDocumentCallback(uri.AbsoluteUri, true);
                }
            }
            return result;
        }

        static bool IsOpenAppPageUri(Uri uri)
            => uri.Scheme != null && uri.Host != null && uri.Segments != null && uri.Segments.Length > 1 &&
               uri.Scheme.IsEqual(GAP_IAB_SCHEME) && uri.Host.IsEqual(OPEN_IN_APP_HOST);

        static bool IsOpenFileUri(Uri uri)
            => uri.Scheme != null && uri.Host != null && uri.Segments != null && uri.Segments.Length > 1 &&
               uri.Scheme.IsEqual(GAP_IAB_SCHEME) && uri.Host.IsEqual(OPEN_FILE_HOST);

        static bool IsOpenExternalAppUri(Uri uri) => uri.Scheme != null && uri.Scheme.AreAnyEqualString(WHATSAPP_SCHEME, MAPS_SCHEME,
                                                                                            PHONE_SCHEME, SMS_SCHEME, MAIL_SCHEME, MARKET_SCHEME);

        static bool IsDownloadableFile(Uri uri) => uri.ToString().Contains(DOWNLOADABLE_FILE);

        /// <summary>
        /// Returns the contents of each double-quoted run without its quotes, in order. The result
        /// is an empty list, not null, when there are no quotes.
        /// </summary>
        static IList<string> ExtractParameters(string textToExtract) => Matches(textToExtract, "\"([^\"]*)\"").Cast<System.Text.RegularExpressions.Match>()
                                                                                                              .Select(m => m.Groups[1].Value).ToList();

        static IWebCallback CreateOpenFileWebCallback(FileData fileData)
        {
            // The extension comes from the path first and falls back to the name. For example,
            // name "clip.mp4" with path "files/123" gives an empty path extension, so "mp4" is
            // used and a video callback is returned.
            string ext = String.IsNullOrEmpty(fileData.Extension) ? Path.GetExtension(fileData.Name).Replace(".", "") : fileData.Extension;
            // A string switch compares exactly, so "MP4" or "Mp4" falls through to the document
            // download.
            switch (ext)
            {
                case MP4_EXTENSION:
                case MPEG_EXTENSION:
                case AVI_EXTENSION:
                    return new ShowVideoCallback(fileData.Path);
            }
            return new DownloadDocumentCallback(new DownloadItem(fileData.Name, fileData.Path), true);
        }

        static IWebCallback CreateOpenExternalAppWebCallback(Uri uri)
        {
            var result = new EmptyCallback() as IWebCallback;
            if (uri.Scheme.IsEqual(WHATSAPP_SCHEME))
            {
                result = new OpenWhatsappCallback(uri.Query.TextInto("?text=").ToStringDecoded());
            }
            else if (uri.Scheme.IsEqual(MAPS_SCHEME))
            {
                // The latitude is read from before the "?ll=" marker and the longitude from after
                // it.
                string latitude = uri.PathAndQuery.TextInto(null, "?ll=");
                string longitude = uri.PathAndQuery.TextInto("?ll=");
                result = new OpenMapCallback(latitude.ToStringDecoded(), longitude.ToStringDecoded());
            }
            else if (uri.Scheme.IsEqual(PHONE_SCHEME))
            {
                // For "tel:+34600000000", LocalPath is the number itself.
                result = new OpenPhoneCallback(uri.LocalPath.ToStringDecoded());
            }
            else if (uri.Scheme.IsEqual(SMS_SCHEME))
            {
                string phoneNumber = uri.LocalPath;
                string body = uri.Query.TextInto("?body=");
                result = new OpenSMSCallback(phoneNumber.ToStringDecoded(), body.ToStringDecoded());
            }
            else if (uri.Scheme.IsEqual(MAIL_SCHEME))
            {
                // The subject is read between the "?subject=" and "&body=" markers, so the subject
                // must come before the body in the query.
                var topic = uri.Query.TextInto("?subject=", "&body=");
                var body = uri.Query.TextInto("&body=");
                string mail = string.Empty;
                if (uri.UserInfo != null && uri.Host != null)
                {
                    mail = $"{ uri.UserInfo }@{ uri.Host }";
                }
                result = new OpenMailCallback(new[] { mail }, topic.ToStringDecoded(), body.ToStringDecoded());
            }
            else if (uri.Scheme.IsEqual(MARKET_SCHEME))
            {
                result = new OpenMarketCallback(uri.Query.TextInto("?id=").ToStringDecoded());
            }
            return result;
        }

        /// <summary>
        /// Holds the two quoted parameters of an open-file URI.
        /// </summary>
        class FileData
        {
            public string Name { get; }
            public string Path { get; }
            public string Extension { get; }

            public FileData(string name, string path)
            {
                Name = name;
                Path = path;
                // Stored without the dot; for example, "a/b.pdf" gives "pdf". A path with no
                // extension gives an empty string.
                Extension = System.IO.Path.GetExtension(path).Replace(".", string.Empty);
            }
        }
    }
}
