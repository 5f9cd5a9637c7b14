/*
 * Declares a page typed to WSExpressTripInfoViewModel that adds nothing beyond its base class.
 */
namespace Brarovo.Solrivik.WeShare.Pages
{
    public class WSExpressTripInfoPageXaml: ModelBoundContentPage<ViewModels.WSExpressTripInfoViewModel>
    {
        /// <summary>
        /// The empty body leaves all setup to the implicitly called base constructor.
        /// </summary>
        public WSExpressTripInfoPageXaml()
        {
        }
    }
}
