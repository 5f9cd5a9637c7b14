using Brarovo.Solrivik.Services;
using Brarovo.Solrivik.Services.Loyalty;
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms;
using Brarovo.Solrivik.Interfaces;
using Brarovo.Solrivik.ViewModels.SABranded;
using Brarovo.Solrivik.Models.Landing;
using Brarovo.Solrivik.Models.Display;
using Brarovo.Solrivik.ViewModels.SACommunication;
using Brarovo.Solrivik.Components.Column;
using Brarovo.Solrivik.Components.Common;
using Brarovo.Solrivik.Components.GroupedContent.BannerInlineBalance;
using Brarovo.Solrivik.ViewModels.Landing;
using Brarovo.Solrivik.StyleKit;
using Brarovo.Solrivik.Pages.Landing;
using Brarovo.Solrivik.ViewModels.Wallet.QR;
using Brarovo.Solrivik.ViewModels.SAStores;
using Brarovo.Solrivik.Models.BusinessProcesses.StoreLocator;
using Brarovo.Solrivik.Utilities;
using TABLON;
using Brarovo.Solrivik.Enums;
using Brarovo.Solrivik.Utilities.Convert;
using Brarovo.Solrivik.ViewModels.SAWalletOld;

namespace Brarovo.Solrivik.Pages
{
    /// <summary>
    /// Home screen page; its content and behaviour come from SAHomeViewModel through the
    /// ModelBoundContentPage base, so this class adds nothing of its own.
    /// </summary>
    public class SAHomePageXaml : ModelBoundContentPage<SAHomeViewModel>
    {
        /// <summary>
        /// The constructor is deliberately empty; any binding setup happens in the base class.
        /// </summary>
        public SAHomePageXaml()
        {

        }
    }
}
