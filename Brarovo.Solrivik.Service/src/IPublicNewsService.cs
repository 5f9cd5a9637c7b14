/*
 * Lists public articles a page at a time and reads one article by id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    public interface IPublicNewsService
    {
        /// <summary>
        /// With no arguments it asks for count 5 from offset 0, which is the first five.
        /// </summary>
        Task<IList<PublicArticle>> GetListPublicArticleAsync(int count = 5, int offset = 0);

        Task<PublicArticle> GetPublicArticleDetail(string articleId);
    }
}
