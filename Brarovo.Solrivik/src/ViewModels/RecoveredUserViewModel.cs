/*
 * Shows a recovered login and offers two actions: accept pops the navigation stack back to its
 * root page, and the contact link looks up the support contact for the device's country and opens
 * an e-mail to it.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.ViewModels;
using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.Service.Model;
using Xamarin.Forms;

namespace Brarovo.Solrivik.ViewModels
{
    /// <summary>
    /// Shows the recovered user name; accept goes back to the login, the link mails the support.
    /// </summary>
    public class RecoveredUserViewModel : BaseViewModel
    {
        readonly IUserService userService = DependencyService.Get<IUserService>();

        public RecoveredUserViewModel(string userLogin) : base(null)
        {
            UserLogin = userLogin;
            // Goes straight to the first page of the current stack, dropping every page pushed
            // after it.
            AcceptButtonCommand = new Command(async () => await Navigation.PopToRootAsync());
            EmailContactLinkCommand = new Command(() => EmailContactAsync().ConfigureAwait(false));
        }

        public string UserLogin { get; }

        public ICommand AcceptButtonCommand { get; }

        public ICommand EmailContactLinkCommand { get; }

        async Task EmailContactAsync()
        {
            try
            {
                // The country comes from the device only; an empty or missing contact opens no
                // mail, and errors are only logged.
                var supportContact = await userService.GetSupportContactAsync(new Country { CountryId = LocalizeService.GetCountry() });
                if (!string.IsNullOrEmpty(supportContact?.Contact))
                {
                    PlatformService.SendEmail(supportContact.Contact);
                }
            }
            catch (System.Exception e)
            {
                log.WriteLine(e);
            }
        }
    }
}
