using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.Service;
using Brarovo.Solrivik.WeShare.Utils;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.ViewModels
{
    /// <summary>
    /// Landing page of WeShare: loads the welcome settings that every section takes its header
    /// image from, shows the carpooling card and opens carpooling on a tap.
    /// </summary>
    public class WSHomeViewModel : WSBaseViewModel
    {
        private readonly IConfigurationService configurationService = DependencyService.Get<IConfigurationService>();

        private string carPoolingImage;

        public string CarPoolingImage
        {
            get => carPoolingImage;
            set => SetProperty(ref carPoolingImage, value);
        }

        public ICommand ShareCarClickCommand { get; }

        public WSHomeViewModel()
        {
            ShareCarClickCommand = new Command(ShareCarClickCommandHandler);

            // Fire-and-forget; the card shows no image until the welcome settings arrive.
            InitAsync().ConfigureAwait(false);
        }

        private async Task InitAsync()
        {
            try
            {
                var welcome = await WelcomeConfiguration.LoadAsync();
                CarPoolingImage = configurationService.GetWelcomeImageURL(welcome?.ImagesWsCarpoolingHome?.FirstOrDefault());
            }
            catch (Exception ex)
            {
                log.WriteLine(ex);
            }
        }

        private void ShareCarClickCommandHandler()
        {
            WSRootPage.NavigateTo(typeof(WSShareCarPage));
        }
    }
}
