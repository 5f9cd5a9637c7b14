/*
 * Turns a search content holding articles into a NewsSearch that keeps the given total and offset,
 * mapping each article through the private per-item extension. Null content or a null article list
 * gives null. A null article becomes a null entry rather than being dropped, so the result list
 * keeps the source length and order.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;
using System;
using System.Linq;

namespace Brarovo.Solrivik.Mappers
{
    public static class NewsMapper
    {
        public static NewsSearch FromInetGecoNews(this NewsSearchContent newsSearchContent, int total, int offset)
        {
            if ((newsSearchContent == null) || (newsSearchContent.News == null))
            {
                return null;
            }

            return new NewsSearch(total, offset)
            {
                News = newsSearchContent.News.Select(o => o.FromInetGecoNew()).ToList()
            };
        }

        private static NewSearch FromInetGecoNew(this ArticleContent newSearchContent)
        {
            if (newSearchContent == null)
            {
                return null;
            }

            // Each field comes from the first entry whose Path equals "title", "mobile_image" or
            // "banner_link_mobile" exactly and case-sensitively. A missing entry, an empty Value
            // or Media list, or a null Url falls back to an empty string. CreateDate is written
            // day first, with two-digit day and month.
            NewSearch newSearch = new NewSearch
            {
                Titulo = newSearchContent?.Content?.ContentFields?.FirstOrDefault(o => o != null && o.Path != null && o.Path.Equals("title"))?.Value?.FirstOrDefault() ?? String.Empty,
                CreateDate = newSearchContent.CreateDate.ToString("dd/MM/yyyy"),
                UrlImagen = newSearchContent?.Content?.ContentFields?.FirstOrDefault(o => o != null && o.Path != null && o.Path.Equals("mobile_image"))?.Media?.FirstOrDefault()?.Url ?? String.Empty,
                ArticleId = newSearchContent.ContentId,
                LinkMobile= newSearchContent?.Content?.ContentFields?.FirstOrDefault(o => o != null && o.Path != null && o.Path.Equals("banner_link_mobile"))?.Value?.FirstOrDefault() ?? String.Empty
            };

            return newSearch;
        }
    }
}
