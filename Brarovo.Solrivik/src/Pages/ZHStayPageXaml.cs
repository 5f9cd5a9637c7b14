/*
 * Declares a page type whose generic base class takes ZHStayViewModel as its type argument.
 */
namespace Brarovo.Solrivik.Pages
{
    public class ZHStayPageXaml : ModelBoundContentPage<Brarovo.Solrivik.ViewModels.ZHStayViewModel>
    {
        /// <summary>
        /// The constructor adds no setup beyond the base constructor.
        /// </summary>
        public ZHStayPageXaml()
        {
        }
    }
}
