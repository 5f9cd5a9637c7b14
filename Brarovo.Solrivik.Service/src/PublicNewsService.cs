/*
 * Reads public news through the public QL base service. It fetches a paged article list from the
 * list endpoint and a single article from the detail endpoint. Both requests carry the current
 * language and run with the Inet OAuth flag off.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Request;
using static System.String;

namespace Brarovo.Solrivik.Service
{
    public class PublicNewsService : BasePublicQLService, IPublicNewsService
	{
		private readonly string ARTICLE_LIST = "/content/list";
		private readonly string ARTICLE_DETAIL = "/content";
		private readonly string CONTENTS_NODE = "contents";
		private readonly string CONTENT_NODE = "content";

		public async Task<IList<PublicArticle>> GetListPublicArticleAsync(int count = 20, int offset = 0)
		{
			// The structure id comes from Public configuration. With the defaults, 20 articles
			// starting at offset 0 are requested.
			var structureId =
				ConfigurationFacade.Configuration.Public["structureId"].ToString();

			var request = new
			{
				structureId,
				lang = LocalizeService.GetLanguage(),
				count,
				offset
			};

			var article = await GetAsync<NewsPage>(
				ARTICLE_LIST,
				request,
				new ServiceConfiguration
				{
					OAuthInet = false
				}
			);

			// Returns null rather than an empty list when the page or its content is null.
			return article?.Content?.ToList();
		}

		public async Task<PublicArticle> GetPublicArticleDetail(string articleId)
		{
			var request = new
			{
				articleId,
				lang = LocalizeService.GetLanguage()
			};

			// The detail is read from the content node of the response to the detail endpoint.
			return await GetGraphFromRestAsync<PublicArticle>(
				ARTICLE_DETAIL,
				CONTENT_NODE,
				request,
				new ServiceConfiguration
				{
					OAuthInet = false
				});
		}
	}
}
