using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Model
{
    public partial class Scheme
    {
        private readonly string urlScheme;
        public Scheme(string urlScheme)
        {
            // The field must be set before parsing, because ExtractPropertiesFromScheme reads it.
            // A null link makes the Replace call there throw a NullReferenceException.
            this.urlScheme = urlScheme;
            ExtractPropertiesFromScheme();
        }

        public string WebTitle {
            get; private set;
        }

        public bool AllowRotation {
            get; private set;
        }

        public bool PinIsRequired {
            get; private set;
        }

        public bool IsAppRoute {
            get; private set;
        }

        public bool IsExternal {
            get; private set;
        }

        public string Url {
            get; private set;
        }

        public bool IsValid {
            get; private set;
        }

        private void ExtractPropertiesFromScheme()
        {
            // These defaults stand when a link is rejected or has no options: rotation allowed and
            // no PIN. IsAppRoute and IsExternal are not reset here and start false.
            IsValid = false;
            WebTitle = string.Empty;
            AllowRotation = true;
            PinIsRequired = false;
            Url = string.Empty;
            // Replace removes the prefix wherever it appears, so a bare "/news" without the prefix
            // is handled the same way.
            var parsedUrl = urlScheme.Replace("inetapp://open?url=", "");
            // In-app routes skip the scheme check entirely.
            if (IsAppRouteUrl(parsedUrl))
            {
                IsAppRoute = true;
            }
            else if (!ContainsValidSchemes(parsedUrl))
            {
                // The early return keeps IsValid false and Url empty, and no options are read.
                return;
            }
            Url = parsedUrl;
            IsValid = true;
			// The first '&' segment is the target and is skipped. The rest are options. Example:
			// "/news&title=Home&auth=true" gives Url "/news", WebTitle "Home", PinIsRequired true;
			// "&external=true" opens the link outside the app (as NavigationPropertiesUtils reads it).
			var arrayOfProperties = parsedUrl.Split('&');
            foreach (string property in arrayOfProperties.SubArray(1, arrayOfProperties.Length-1))
            {
                // A segment without '=' is ignored, and unknown keys such as "page=2" are left
                // inside Url.
                var keyValue = property.Split('=');
                if (keyValue.Length > 1)
                    switch (keyValue[0])
                    {
                        case "title":
                            WebTitle = keyValue[1];
                            // Each recognised option is cut out of Url as "&key=value", so only
                            // the target and any unknown options remain.
                            Url = Url.Replace("&"+keyValue[0]+"="+keyValue[1], "");
                            break;
                        case "orientation":
                            // Only the exact lowercase "true" enables the setting, so "True" or
                            // "1" count as false. "orientation=false" disables rotation.
                            AllowRotation = keyValue[1].Equals("true");
                            Url = Url.Replace("&"+keyValue[0]+"="+keyValue[1], "");
                            break;
                        case "auth":
                            PinIsRequired = keyValue[1].Equals("true");
                            Url = Url.Replace("&"+keyValue[0]+"="+keyValue[1], "");
                            break;
                        case "external":
                            IsExternal = keyValue[1].Equals("true");
                            Url = Url.Replace("&"+keyValue[0]+"="+keyValue[1], "");
                            break;
                    }
            }
        }

        private bool IsAppRouteUrl(string url)
        {
            // Ordinal comparison checks just the first character.
            return url.StartsWith("/", StringComparison.Ordinal);
        }

        /// <summary>
        /// A web address (http or https) or the scheme of one of the apps the configuration lists
        /// (general.AppSchemes).
        /// </summary>
        private bool ContainsValidSchemes(string url)
        {
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            // The AppSchemes configuration value is read and deserialized again on every call.
            var appSchemes = JsonConvert.DeserializeObject<List<AppsSchemes>>(ConfigurationFacade.Configuration.General["AppSchemes"].ToString());
            // Entries with an empty Scheme are skipped, because StartsWith("") would match every
            // link.
            return appSchemes != null && appSchemes.Any(appScheme => !string.IsNullOrEmpty(appScheme.Scheme) && url.StartsWith(appScheme.Scheme, StringComparison.OrdinalIgnoreCase));
        }
    }
}
