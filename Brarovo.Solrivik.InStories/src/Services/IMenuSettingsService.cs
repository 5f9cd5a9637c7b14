/*
 * Declares an asynchronous contract that prepares a settings source and then returns its menu
 * elements as a task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Brarovo.Solrivik.InStories.Services
{
    public interface IMenuSettingsService
    {
        Task InitializeAsync();
        Task<IEnumerable<Solrivik.Service.Model.SettingMenuElement>> GetSettingsAsync();
    }
}
