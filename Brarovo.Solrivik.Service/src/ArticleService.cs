/*
 * Wraps the article endpoints of the Liferay JSON web service behind IArticleService. Each method
 * builds either a filter object or a string dictionary of query parameters, picks a
 * ServiceConfiguration for caching, retry and overlay behaviour, and hands both to the inherited
 * GetAsync along with one of the path constants below. Reads can use the cache and be forced to
 * refresh. Writes such as likes, comments, answers, deletes and reports also go through GetAsync.
 * The write methods that take primitive arguments fill in the site group id from the general
 * configuration themselves. BaseLiferayService supplies the URL building and error checks these
 * calls share.
 */
using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    public class ArticleService : BaseLiferayService, IArticleService
    {
        /// <summary>
        /// Endpoint paths that BaseLiferayService.PrepareUrl appends to the Liferay base URL before
        /// adding the query string. Comment creation and answer creation share the same add path;
        /// the answer call differs only by also sending messageId.
        /// </summary>
        private readonly string LIST_ARTICLES = "/inet-apimobile-web-portlet.brarovojournalarticlesindex/get-articles-list";
        private readonly string ARTICLE_LIKE = "/inet-apimobile-web-portlet.brarovoratings/get-article-ratings";
        private readonly string ARTICLE_DETAIL = "/inet-apimobile-web-portlet.brarovojournalarticles/get-article-paginated-comments";
        private readonly string ARTICLE_COMMENTS_PAGINATED = "/inet-apimobile-web-portlet.brarovojournalarticlesindex/get-paginated-comments";
        private readonly string SEND_ARTICLE_LIKE = "/inet-apimobile-web-portlet.brarovoratings/update-article-rating";
        private readonly string DELETE_COMMENT = "/mbmessage/delete-discussion-message";
        private readonly string SEND_COMMENT_ARTICLE = "/inet-apimobile-web-portlet.brarovojournalarticles/add-comentario-articulo";
        private readonly string SEND_ANSWER_ARTICLE = "/inet-apimobile-web-portlet.brarovojournalarticles/add-comentario-articulo";
        private readonly string REPORT_COMMENT = "/inet-apimobile-web-portlet.brarovojournalarticles/reportar-comentario-articulo";
        /// <summary>
        /// Query parameter names used as keys in the dictionaries that the like, comment and answer
        /// methods build.
        /// </summary>
        private readonly string ARTICLE_ID = "articleId";
        private readonly string GROUP_ID = "groupId";
        private readonly string INCREASE = "increase";
        private readonly string SCORE = "score";
        private readonly string BODY = "body";
        private readonly string RESOURCE_PRIM_KEY = "resourcePrimKey";
        private readonly string MESSAGE_ID = "messageId";


        /// <summary>
        /// A null filter counts as the first page. A failure on the first page (Start 0) offers a
        /// retry through a modal, while later pages use a toast. For example, with Start 20,
        /// RetryModal is false and RetryToast is true.
        /// </summary>
        public Task<IList<ArticleSlr>> GetListArticlesAsync(ArticleFilter filter, bool invalidateCache = false)
        {
            var firstPage = true;
            if(filter != null)
            {
                firstPage = filter.Start == 0;
            }
            var serviceConfiguration = new ServiceConfiguration
            {
                InvalidateCache = invalidateCache,
                UseCache = true,
                RetryModal = firstPage,
                RetryToast = !firstPage
            };

            return GetListArticlesAsync(filter, serviceConfiguration);
        }

        /// <summary>
        /// Overload for callers that need full control over caching and retry; the other overload
        /// derives its configuration and delegates here.
        /// </summary>
        public Task<IList<ArticleSlr>> GetListArticlesAsync(ArticleFilter filter, ServiceConfiguration serviceConfiguration)
        {
            return GetAsync<IList<ArticleSlr>>(LIST_ARTICLES, filter, serviceConfiguration);
        }

        /// <summary>
        /// Always offers a modal retry rather than a toast, and sets AvoidPopupException for the
        /// detail request.
        /// </summary>
        public Task<Article> GetDetailArticleAsync(ArticleDetailFilter filter, bool invalidateCache = false)
        {
            var serviceConfiguration = new ServiceConfiguration
            {
                InvalidateCache = invalidateCache,
                UseCache = true,
                AvoidPopupException = true,
                RetryModal = true,
                RetryToast = false
            };
            return GetAsync<Article>(ARTICLE_DETAIL, filter, serviceConfiguration);
        }

        /// <summary>
        /// Reads groupId from ConfigurationFacade.Configuration.General, which must be a
        /// Dictionary&lt;string, object&gt; with a groupId entry; otherwise the cast or the lookup
        /// throws before any request is made. No loading overlay is shown for this call.
        /// </summary>
        public Task<Like> GetLikesArticleAsync(long articleId)
        {

            string groupId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.General)[GROUP_ID].ToString();
            string URLArticleId = articleId.ToString();

            var parameters = new Dictionary<string, string>
            {
                { ARTICLE_ID, URLArticleId},
                { GROUP_ID,  groupId }
            };

            var serviceConfiguration = new ServiceConfiguration {
                LoadingOverlay = false,
                AvoidPopupException = true
            };

            return GetAsync<Like>(ARTICLE_LIKE, parameters, serviceConfiguration);
        }

        /// <summary>
        /// Comments, and answers in the next method, use the same paginated endpoint; only the type
        /// the response is read into differs.
        /// </summary>
        public Task<IList<Comment>> GetCommentsArticleAsync(ArticleCommentsFilter filter, bool invalidateCache = false)
        {
            var serviceConfiguration = new ServiceConfiguration
            {
                InvalidateCache = invalidateCache,
                UseCache = true
            };
            return GetAsync<IList<Comment>>(ARTICLE_COMMENTS_PAGINATED, filter, serviceConfiguration);
        }

        public Task<IList<Answer>> GetAnswersArticleAsync(ArticleCommentsFilter filter, bool invalidateCache = false)
        {
            var serviceConfiguration = new ServiceConfiguration
            {
                InvalidateCache = invalidateCache,
                UseCache = true
            };

            return GetAsync<IList<Answer>>(ARTICLE_COMMENTS_PAGINATED, filter, serviceConfiguration);
        }

        /// <summary>
        /// The score is always sent as "1", and isLike only switches increase between "true" and
        /// "false". Removing a like therefore sends the same score with increase set to false.
        /// </summary>
        public Task<object> SendLikeArticleAsync(long articleId, bool isLike)
        {
            string score = "1";
            var increase = isLike ? "true": "false";
            
            string groupId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.General)[GROUP_ID].ToString();

            var filter = new Dictionary<string, string> {
                { ARTICLE_ID, articleId.ToString() },
                {GROUP_ID, groupId},
                {INCREASE, increase },
                { SCORE, score}
            };

            var serviceConfiguration = new ServiceConfiguration
            {
                LoadingOverlay = false
            };

            return GetAsync<object>(SEND_ARTICLE_LIKE, filter, serviceConfiguration);
        }

        /// <summary>
        /// primKey is sent as resourcePrimKey. No ServiceConfiguration is passed for this write.
        /// </summary>
        public Task<Comment> SendCommentArticleAsync(string textComment, long primKey)
        {
            string groupId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.General)[GROUP_ID].ToString();

            var filter = new Dictionary<string, string> {
                { GROUP_ID, groupId },
                { BODY, textComment},
                {RESOURCE_PRIM_KEY, primKey.ToString() }
            };

            return GetAsync<Comment>(SEND_COMMENT_ARTICLE, filter, null);
        }

        /// <summary>
        /// Uses the same endpoint as SendCommentArticleAsync, with parentMessageId added as the
        /// messageId parameter.
        /// </summary>
        public Task<Answer> SendAnswerArticleAsync(string parentMessageId, string textComment, long primKey)
        {
            string groupId = ((Dictionary<string, object>)ConfigurationFacade.Configuration.General)[GROUP_ID].ToString();

            var filter = new Dictionary<string, string> {
                { GROUP_ID, groupId },
                {RESOURCE_PRIM_KEY, primKey.ToString() },
                {MESSAGE_ID, parentMessageId},
                { BODY, textComment}
            };

            return GetAsync<Answer>(SEND_ANSWER_ARTICLE, filter, null);
        }

        /// <summary>
        /// Comments and answers are deleted through the same discussion-message endpoint; the two
        /// methods differ only in the response type.
        /// </summary>
        public Task<Comment> DeleteCommentArticleAsync(CommentDeleteFilter filter)
        {
            return GetAsync<Comment>(DELETE_COMMENT, filter, null);
        }

        public Task<Answer> DeleteAnswerArticleAsync(CommentDeleteFilter filter)
        {
            return GetAsync<Answer>(DELETE_COMMENT, filter, null);
        }

        /// <summary>
        /// The result is read as object, but only the plain Task reaches the caller, so the
        /// response content is not exposed.
        /// </summary>
        public Task ReportCommentAsync(CommentReportFilter filter)
        {
            return GetAsync<object>(REPORT_COMMENT, filter, null);
        }
    }
}
