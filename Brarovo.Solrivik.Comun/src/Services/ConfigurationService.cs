using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Globals;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Holds the app configuration: the file embedded for the environment, merged with the
    /// configuration article of the server once UpdateConfigurationAsync has run.
    /// </summary>
    public class ConfigurationService : BaseServiceDecorator, IConfigurationService
    {
        private const string CONFIGURATION_ARTICLE = Constants.APIMOBILE_LIFERAY + ".brarovojournalarticles/get-article";

        /// <summary>
        /// The embedded configuration of the current environment; server updates are merged onto
        /// it, so merging twice does not repeat list items.
        /// </summary>
        private ConfigurationApp embeddedConfiguration;

        public ConfigurationApp Configuration { get; private set; }

        public event EventHandler<EnvironmentEnum> OnEnviromentChanged;

        public void Init(EnvironmentEnum env)
        {
            var isEnvironmentChange = Configuration != null && Globals.Environment != env;

            embeddedConfiguration = ReadEmbeddedConfiguration(env);
            Configuration = embeddedConfiguration;
            Globals.Environment = env;

            if (isEnvironmentChange)
            {
                OnEnviromentChanged?.Invoke(this, env);
            }
        }

        /// <summary>
        /// Asks the server for the configuration article of the current country and language.
        /// Failures raise no popup and offer no retry; the configuration then stays as it was.
        /// </summary>
        public async Task UpdateConfigurationAsync()
        {
            var response = await GetAsync<ConfigurationResponse>(CONFIGURATION_ARTICLE, ConfigurationRequestFilter.CreateAppConfigurationFilter(), new ServiceConfiguration
            {
                AvoidPopupException = true,
                RetryModal = false,
                RetryToast = false
            });

            if (response?.Configuration != null)
            {
                Configuration = embeddedConfiguration.MergeWith(response.Configuration);
            }
        }

        /// <summary>
        /// The configuration article is a Liferay article.
        /// </summary>
        protected override string PrepareUrl(string urlPattern, Dictionary<string, string> parameters = null)
        {
            var uri = new Uri(RouterUtils.GetBaseUrlLiferay());
            if (!string.IsNullOrWhiteSpace(urlPattern))
            {
                uri = uri.Append(urlPattern);
            }

            var url = uri.AbsoluteUri;
            if (parameters != null && parameters.Count > 0)
            {
                return url + "?" + string.Join("&", parameters.Select(x => x.Key + "=" + Uri.EscapeDataString(x.Value)));
            }

            return url;
        }

        private static ConfigurationApp ReadEmbeddedConfiguration(EnvironmentEnum env)
        {
            var resourceName = env == EnvironmentEnum.PRE ? ConfigurationKeys.FILE_CONFIGURATION_PRE : ConfigurationKeys.FILE_CONFIGURATION_PRO;

            using (var stream = typeof(ConfigurationService).Assembly.GetManifestResourceStream(resourceName))
            using (var reader = new StreamReader(stream))
            {
                return JsonConvert.DeserializeObject<ConfigurationApp>(reader.ReadToEnd());
            }
        }
    }
}
