using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.WeShare.Pages;
using Brarovo.Solrivik.WeShare.Service;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.Model
{
    public static class ProfileMenuItemFactory
    {
        /// <summary>
        /// One entry per legal document of the user, accepted or not: a tap opens the document's
        /// PDF in WSDownloadPage.
        /// </summary>
        public static async Task<IEnumerable<ProfileMenuItem>> Create()
        {
            var legalService = DependencyService.Get<ILegalService>();
            var configurationService = DependencyService.Get<IConfigurationService>();

            var documents = await legalService.GetLegalDocuments(false);

            return documents?.Select(document => new ProfileMenuItem
            {
                Name = document.LinkText,
                Page = typeof(WSDownloadPage),
                Parameters = configurationService.GetLegalDocumentUrl(document.DocumentName)
            });
        }
    }
}
