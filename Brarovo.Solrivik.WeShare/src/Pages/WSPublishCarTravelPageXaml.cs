/*
 * Empty base that binds the page to WSPublishCarTravelViewModel through ModelBoundContentPage.
 */
using Brarovo.Solrivik.WeShare.ViewModels;
using Xamarin.Forms;

namespace Brarovo.Solrivik.WeShare.Pages
{
    public class WSPublishCarTravelPageXaml : ModelBoundContentPage<WSPublishCarTravelViewModel>
    {

    }
}
