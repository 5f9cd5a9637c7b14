using Brarovo.Solrivik.Comun.Services;
using Brarovo.Solrivik.Service.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Brarovo.Solrivik.Service
{
    /// <summary>
    /// Article service. Most reads accept invalidateCache to bypass cached results. Ids are long,
    /// the widget overload takes a ServiceConfiguration in place of the cache flag, and comment and
    /// answer calls work through filters or prim keys.
    /// </summary>
    public interface IArticleService
    {
        /// <summary>
        /// Gets the list articles asynchronous.
        /// </summary>
        /// <param name="filter">The filter object.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <returns>The filtered articles asynchronous.</returns>
        Task<IList<ArticleSlr>> GetListArticlesAsync(ArticleFilter filter, bool invalidateCache = false);

        /// <summary>
        /// Gets the list articles asynchronous for  Widget.
        /// </summary>
        /// <param name="filter">The filter object.</param>
        /// <param name="serviceConfiguration">The serviceconfigurcation object.</param>
        /// <returns>The filtered articles asynchronous.</returns>
        Task<IList<ArticleSlr>> GetListArticlesAsync(ArticleFilter filter, ServiceConfiguration serviceConfiguration);

        /// <summary>
        /// Gets the detail article asynchronous.
        /// </summary>
        /// <param name="filter">The filter object.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <returns>The article detail asynchronous.</returns>
        Task<Article> GetDetailArticleAsync(ArticleDetailFilter filter, bool invalidateCache = false);

        /// <summary>
        /// Gets the likes article asynchronous.
        /// </summary>
        /// <param name="articleId">The article identifier.</param>
        /// <returns>The like asynchronous.</returns>
        Task<Like> GetLikesArticleAsync(long articleId);

        /// <summary>
        /// Gets the comments article asynchronous.
        /// </summary>
        /// <param name="filter">The filter object.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <returns>The comments article</returns>
        Task<IList<Comment>> GetCommentsArticleAsync(ArticleCommentsFilter filter, bool invalidateCache = false);

        /// <summary>
        /// Gets the answers article asynchronous.
        /// </summary>
        /// <param name="filter">The filter object.</param>
        /// <param name="invalidateCache">if set to <c>true</c> [invalidate cache].</param>
        /// <returns>The answers article asynchronous.</returns>
        Task<IList<Answer>> GetAnswersArticleAsync(ArticleCommentsFilter filter, bool invalidateCache = false);

        /// <summary>
        /// Sends the like article asynchronous.
        /// </summary>
        /// <param name="articleId">The article identifier.</param>
        /// <param name="isLike">if set to <c>true</c> [is like].</param>
        /// <returns>The result asynchronous.</returns>
        Task<object> SendLikeArticleAsync(long articleId, bool isLike);

        /// <summary>
        /// Deletes the comment article asynchronous.
        /// </summary>
        /// <param name="filter">The filter object.</param>
        /// <returns>The comment article asynchronous.</returns>
        Task<Comment> DeleteCommentArticleAsync(CommentDeleteFilter filter);

        /// <summary>
        /// Sends the comment article asynchronous.
        /// </summary>
        /// <param name="textComment">The text comment.</param>
        /// <param name="primKey">The primary key.</param>
        /// <returns>The comment article asynchronous.</returns>
        Task<Comment> SendCommentArticleAsync(string textComment, long primKey);

        /// <summary>
        /// Deletes the answer article asynchronous.
        /// </summary>
        /// <param name="filter">The filter object.</param>
        /// <returns>The answer article asynchronous.</returns>
        Task<Answer> DeleteAnswerArticleAsync(CommentDeleteFilter filter);

        /// <summary>
        /// Sends the answer article asynchronous.
        /// </summary>
        /// <param name="parentMessageId">The parent message identifier.</param>
        /// <param name="textComment">The text comment.</param>
        /// <param name="primKey">The primary key.</param>
        /// <returns>The answer article asynchronous.</returns>
        Task<Answer> SendAnswerArticleAsync(string parentMessageId, string textComment, long primKey);

        /// <summary>
        /// Report artcile comments as abusive
        /// </summary>
        /// <param name="filter">The filter object</param>
        /// <returns>no return object</returns>
        Task ReportCommentAsync(CommentReportFilter filter);
    }
}
