/*
 * Ties the web page to PublicWebViewModel through the generic model-bound page base.
 */
using Brarovo.Solrivik.ViewModels;
using Xamarin.Forms.Xaml;

namespace Brarovo.Solrivik.Pages
{
    public abstract class PublicWebPageXaml : ModelBoundContentPage<PublicWebViewModel>
    {
    }
}
