using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.Comun.Services
{
    /// <summary>
    /// Static entry point to the app configuration. It resolves the registered
    /// IConfigurationService on every call, so Init must run before Configuration is read.
    /// </summary>
    public static class ConfigurationFacade
    {
        /// <summary>
        /// Null until Init has run.
        /// </summary>
        public static ConfigurationApp Configuration
        {
            get { return DependencyService.Get<IConfigurationService>().Configuration; }
        }

        public static void Init(EnvironmentEnum env)
        {
            DependencyService.Get<IConfigurationService>().Init(env);
        }
    }
}
