using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Solrivik.Tests
{
    // The Forms platform of the phone stand-in with a bare application, and the app's configuration
    // loaded as the app's start loads it: enough for the rules of Comun that need no page.
    public static class Forms
    {
        static Solrivik.Phone.Phone phone;

        public static void Init()
        {
            if (phone != null)
            {
                return;
            }
            phone = new Solrivik.Phone.Phone();
            phone.Start(() => new Application(), null);
            ConfigurationFacade.Init(EnvironmentEnum.PRO);
        }
    }
}
