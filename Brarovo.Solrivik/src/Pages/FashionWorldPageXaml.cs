using Brarovo.Solrivik.Service;
using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    //Pagina para el fashion world del portal
    public class FashionWorldPageXaml : ModelBoundContentPage<FashionWorldViewModel>
    {
        /// <summary>
        /// Empty constructor; binding to FashionWorldViewModel comes from the ModelBoundContentPage
        /// base.
        /// </summary>
        public FashionWorldPageXaml()
        {

        }
    }
}
