/*
 * Declares a page typed to FacilitiesContentHtmlDetailViewModel through its generic base class,
 * adding only an empty constructor.
 */
using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    public class FacilitiesContentHtmlDetailPageXaml : ModelBoundContentPage<FacilitiesContentHtmlDetailViewModel>
	{
        public FacilitiesContentHtmlDetailPageXaml ()
		{
		}
	}
}
