/*
 * Base page type that binds the article detail page to ArticleDetailViewModel.
 */
using Brarovo.Solrivik.ViewModels;
using Brarovo.Solrivik.Comun;

namespace Brarovo.Solrivik.Pages
{
	public class ArticleDetailPageXaml : ModelBoundContentPage<ArticleDetailViewModel>
	{
		public ArticleDetailPageXaml()
		{
		}
	}
}
