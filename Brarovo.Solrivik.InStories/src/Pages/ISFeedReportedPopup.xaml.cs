/*
 * Empty page class; all behavior comes from its generic base, instantiated with
 * ISFeedReportedViewModel.
 */
using Brarovo.Solrivik.InStories.ViewModels;
using Xamarin.Forms;
namespace Brarovo.Solrivik.InStories.Pages
{
    public class ISFeedReportedXaml : ModelBoundContentPage<ISFeedReportedViewModel>
    { }
}
