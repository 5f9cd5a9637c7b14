/*
 * Gives the article detail page a single static logger that is tied to the page's type.
 */
using Xamarin.Forms;
using FFImageLoading.Forms;
using Brarovo.Solrivik.ContentViews;
using Brarovo.Solrivik.Comun;
using Brarovo.Solrivik.ViewModels;
using Brarovo.Solrivik.InStories;
using Brarovo.Solrivik.WeShare;

using FFImageLoading.Work;
using Brarovo.Solrivik.Comun.Controls;
using Brarovo.Solrivik.Comun.Views;

namespace Brarovo.Solrivik.Pages
{
	public partial class ArticleDetailPage : ArticleDetailPageXaml
	{
		/// <summary>
		/// Because it is static, every page instance shares this one logger.
		/// </summary>
		static Comun.Logger log = Comun.LoggerFactory.GetLogger(typeof(ArticleDetailPage));
	}
}
