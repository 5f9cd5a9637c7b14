// Stand-in for a test phone's hosts file: sends the app's back-end hosts to the local server (SOLRIVIK_SERVER).
// Once the app has loaded its configuration (ConfigurationFacade), every server address in it is rewritten in
// place so that a request for host H goes to the server with H as the first segment of its path (the server
// serves each host under "/H", as one machine serving many names). Hosts stay apart this way, as the app tells
// its back-ends apart by address (RouterUtils.IsPublicUrl, IsLiferayUrl, IsCandidateUrl...).
//   host keys       "https://inet-mobile."                  -> "http://127.0.0.1:5080/inet-mobile."
//                   (the location domains general.com / general.cn that complete them stay as they are)
//   full addresses  "https://openid.corporate.example/x"    -> "http://127.0.0.1:5080/openid.corporate.example/x"
//   bare host names "inet-mobile.corporate.example"         -> "127.0.0.1:5080/inet-mobile.corporate.example"
// Only hosts on the app's own domains (general.com, general.cn and their subdomains) move; other addresses stay.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Brarovo.Solrivik.Comun.Services;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace Solrivik.Phone
{
    static class HostsFile
    {
        static readonly Regex HostKey = new Regex(@"^https?://(?<prefix>[A-Za-z0-9.-]*\.)$");
        static readonly Regex FullUrl = new Regex(@"^https?://(?<host>[^/:?#@]+)(:\d+)?(?<rest>([/?#].*)?)$", RegexOptions.Singleline);
        static readonly Regex BareHost = new Regex(@"^[A-Za-z0-9-]+(\.[A-Za-z0-9-]+)+$");

        // Rewrites the loaded configuration; false when none is loaded yet.
        public static bool Apply(Uri server)
        {
            var configuration = DependencyService.Get<IConfigurationService>()?.Configuration;
            if (configuration?.General == null)
            {
                return false;
            }
            var domains = new[] { "com", "cn" }
                .Select(key => configuration.General.TryGetValue(key, out var value) ? value as string : null)
                .Where(domain => !string.IsNullOrEmpty(domain))
                .ToList();
            var root = server.Scheme + "://" + server.Authority + "/";

            bool OnDomain(string host) => domains.Any(d => host.Equals(d, StringComparison.OrdinalIgnoreCase) || host.EndsWith("." + d, StringComparison.OrdinalIgnoreCase));

            string Rewrite(string value)
            {
                var key = HostKey.Match(value);
                if (key.Success)
                {
                    return root + key.Groups["prefix"].Value;
                }
                var url = FullUrl.Match(value);
                if (url.Success)
                {
                    var host = url.Groups["host"].Value;
                    return OnDomain(host) ? root + host + url.Groups["rest"].Value : value;
                }
                return BareHost.IsMatch(value) && OnDomain(value) && !domains.Contains(value) ? server.Authority + "/" + value : value;
            }

            foreach (var property in configuration.GetType().GetProperties())
            {
                if (property.GetValue(configuration) is System.Collections.IDictionary section)
                {
                    foreach (var name in section.Keys.Cast<object>().ToList())
                    {
                        section[name] = RewriteValue(section[name], Rewrite);
                    }
                }
            }
            return true;
        }

        static object RewriteValue(object value, Func<string, string> rewrite)
        {
            switch (value)
            {
                case string text:
                    return rewrite(text);
                case JValue token when token.Type == JTokenType.String:
                    return new JValue(rewrite((string)token));
                case JContainer container:
                    foreach (var token in container.DescendantsAndSelf().OfType<JValue>().Where(v => v.Type == JTokenType.String).ToList())
                    {
                        token.Value = rewrite((string)token.Value);
                    }
                    return container;
                default:
                    return value;
            }
        }
    }
}
