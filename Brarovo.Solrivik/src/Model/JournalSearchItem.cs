using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// A Journal article found by the search: its title, image and date, and the article itself
    /// (RawContent) to open it.
    /// </summary>
    public class JournalSearchItem : ObservableObject
    {
        public ArticleContent RawContent { get; }

        public string Title { get; }

        public string ImageUrl { get; }

        public string DisplayDate { get; }

        public JournalSearchItem(ArticleContent rawContent)
        {
            RawContent = rawContent;

            var article = new JournalArticleItem(rawContent, false);
            Title = article.Title;
            ImageUrl = article.ImageListMediaItem?.ImageUrl;
            DisplayDate = article.Date;
        }
    }
}
