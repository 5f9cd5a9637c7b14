using System.Threading.Tasks;
using Brarovo.Solrivik.WeShare.Service;
using Brarovo.Solrivik.WeShare.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.Utils
{
    /// <summary>
    /// The welcome settings of WeShare (the header images of each section), loaded once and
    /// kept for every page; null until LoadAsync has run.
    /// </summary>
    public static class WelcomeConfiguration
    {
        public static Welcome Welcome { get; private set; }

        public static async Task<Welcome> LoadAsync()
        {
            if (Welcome == null)
            {
                Welcome = await DependencyService.Get<IConfigurationService>().GetWelcomeConfigurationAsync();
            }
            return Welcome;
        }
    }
}
