/*
 * A page typed to BCDownloadViewModel through its generic base, adding no logic itself.
 */
using Brarovo.Solrivik.BoostTheChange.ViewModels;

namespace Brarovo.Solrivik.BoostTheChange.Pages
{
    public class BCDownloadPageXaml : ModelBoundContentPage<BCDownloadViewModel>
    {
        public BCDownloadPageXaml()
        {

        }
    }
}
