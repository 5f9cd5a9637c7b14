/*
 * Page type that supplies FashionNewsViewModel to ModelBoundContentPage and adds no behavior of
 * its own.
 */
using Brarovo.Solrivik.ViewModels;

namespace Brarovo.Solrivik.Pages
{
    public class FashionNewsPageXaml : ModelBoundContentPage<FashionNewsViewModel>
    {
		public FashionNewsPageXaml() : base()
		{
			
		}
    }
}
