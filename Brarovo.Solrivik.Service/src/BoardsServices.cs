/*
 * Reads and edits board content through the GraphQL layer of BaseQLService. Each method posts a
 * typed request together with a response node name, so pages, details, comments, answers and
 * categories all go through the same PostAsync. Page and detail reads use the cache and can be
 * forced to refresh, while comment and answer operations pass no configuration. GetServiceHeaders
 * supplies the boards site header and adds an admin scope when the current user has an enabled
 * admin profile.
 */
using Brarovo.Solrivik.Comun.Exceptions;
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Comun.Utils.Extensions;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;
using Brarovo.Solrivik.Service.Request;
using Brarovo.Solrivik.Services;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
	public class BoardsServices : BaseQLService, IBoardsService
	{
		
		/// <summary>
		/// Node names passed to PostAsync. Articles and events both use the single content node,
		/// and comments and answers use singular names for one item and plural names for lists.
		/// </summary>
		private readonly string CONTENTS_NODE = "contents";
		private readonly string BOARD_DETAIL_NODE = "content";
		private readonly string COMMENTS_NODE = "comments";
		private readonly string COMMENT_NODE = "comment";
		private readonly string ANSWERS_NODE = "answers";
		private readonly string ANSWER_NODE = "answer";
		private readonly string DELETE_COMMENT_NODE = "deleteComment";
		private readonly string DELETE_ANSWER_NODE = "deleteAnswer";
		private readonly string CATEGORIES_NODE = "categories";
		
		/// <summary>
		/// Errors offer a modal retry rather than a toast. The cancellation token is copied only
		/// when one is given; otherwise the configuration's default is left in place.
		/// </summary>
		public Task<ArticleContentPage> GetBoardsPageAsync(BoardsRequest request, bool invalidateCache = false, CancellationToken? cancellationToken = null)
		{
			var serviceConfiguration = new ServiceConfiguration
			{
				InvalidateCache = invalidateCache,
				UseCache = true,
				RetryModal = true,
				RetryToast = false
			};
			
			if(cancellationToken != null)
			{
				serviceConfiguration.CancellationToken = cancellationToken.Value;
			}

			return PostAsync<ArticleContentPage>(request, CONTENTS_NODE, serviceConfiguration);
		}

		public Task<ArticleContent> GetBoardArticleAsync(BoardArticleRequest request, bool invalidateCache = false)
		{
			var serviceConfiguration = new ServiceConfiguration
			{
				InvalidateCache = invalidateCache,
				UseCache = true
			};
			return PostAsync<ArticleContent>(request, BOARD_DETAIL_NODE, serviceConfiguration);
		}

		/// <summary>
		/// Uses the same node and settings as GetBoardArticleAsync; only the request type differs.
		/// </summary>
		public Task<ArticleContent> GetBoardEventAsync(BoardEventRequest request, bool invalidateCache = false)
		{
			var serviceConfiguration = new ServiceConfiguration
			{
				InvalidateCache = invalidateCache,
				UseCache = true
			};
			return PostAsync<ArticleContent>(request, BOARD_DETAIL_NODE, serviceConfiguration);
		}

		public Task<IList<ArticleComment>> GetCommentsAsync(ArticleCommentRequest request)
		{
			return PostAsync<IList<ArticleComment>>(request, COMMENTS_NODE, null);
		}
		
		public Task<IList<ArticleAnswer>> GetAnswersAsync(ArticleAnswerRequest request)
		{
			return PostAsync<IList<ArticleAnswer>>(request, ANSWERS_NODE, null);
		}
		
		public Task<ArticleComment> SendCommentAsync(ArticleAddCommentRequest request)
		{
			return PostAsync<ArticleComment>(request, COMMENT_NODE, null);
		}

		public Task<ArticleAnswer> SendAnswerToCommentAsync(ArticleAddAnswerToCommentRequest request)
		{
			return PostAsync<ArticleAnswer>(request, ANSWER_NODE, null);
		}
		
		/// <summary>
		/// Deletions return a bool read from the delete node.
		/// </summary>
		public Task<bool> RemoveCommentAsync(ArticleRemoveCommentRequest request)
		{
			return PostAsync<bool>(request, DELETE_COMMENT_NODE, null);
		}
		
		public Task<bool> RemoveAnswerAsync(ArticleRemoveAnswerRequest request)
		{
			return PostAsync<bool>(request, DELETE_ANSWER_NODE, null);
		}
		
		/// <summary>
		/// Categories arrive wrapped in a list of parent entries, and only the first parent's
		/// subcategories are returned. A null response or an empty list gives null.
		/// </summary>
		public async Task<IList<Category>> GetBoardsCategoriesAsync(BoardsCategoriesRequest request)
		{
			return (await PostAsync<IList<CategoriesFather>>(request, CATEGORIES_NODE, null))?.FirstOrDefault()?.SubCategories;
		}

		/// <summary>
		/// Exposes the service headers (boards site and admin scope), as the other services do.
		/// </summary>
		public IDictionary<string, string> GetHeaders()
		{
			return GetServiceHeaders();
		}

		/// <summary>
		/// The admin scope header is added only when an admin profile exists and IsEnabled is true,
		/// and its value is the string "true".
		/// </summary>
		protected override IDictionary<string, string> GetServiceHeaders()
		{
			var headers = new Dictionary<string, string>
			{
				{SiteHeadersGlobals.Name, SiteHeadersGlobals.BoardsValue}
			};

			var adminProfile = Facades.Get<IInetGecoUserService>().AdminProfile;
			if (adminProfile != null && adminProfile.IsEnabled)
			{
				headers.Add(SiteHeadersGlobals.AdminScope, "true");
			}
			return headers;
		}


	}
}
