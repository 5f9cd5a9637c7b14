/*
 * Holds the app configuration; Init takes an environment, UpdateConfigurationAsync refreshes the
 * configuration, and OnEnviromentChanged reports a switched environment.
 */
using System;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;

namespace Brarovo.Solrivik.Comun.Services
{
    public interface IConfigurationService
    {
        ConfigurationApp Configuration { get; }

        void Init(EnvironmentEnum env);

        Task UpdateConfigurationAsync();

        event EventHandler<EnvironmentEnum> OnEnviromentChanged;
    }
}
