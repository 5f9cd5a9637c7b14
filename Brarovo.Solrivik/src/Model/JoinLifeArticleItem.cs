/*
 * Builds a JoinLife article from an ArticleContent. The texts and the comment and like permissions
 * are fixed at construction, while CountComments, CountLikes and ILike stay settable through
 * SetProperty. Each non-null group inside a "section" field becomes one
 * JoinLifePodcastSectionItem, in content order.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// A JoinLife index article: its texts, counters and podcast sections (one for each entry of
    /// its "section" group).
    /// </summary>
    public class JoinLifeArticleItem : ObservableObject
    {
        private const string TITLE_PATH = "title";
        private const string DESCRIPTION_PATH = "description";
        private const string SECTION_PATH = "section";

        private int countComments;
        private int countLikes;
        private bool iLike;

        public string IdArticle { get; }
        public string TitleContent { get; }
        public string Title { get; }
        public string Description { get; }
        public bool AllowsComments { get; }
        public bool AllowsLikes { get; }
        public IList<JoinLifePodcastSectionItem> Sections { get; } = new List<JoinLifePodcastSectionItem>();

        public int CountComments
        {
            get => countComments;
            set => SetProperty(ref countComments, value);
        }

        public int CountLikes
        {
            get => countLikes;
            set => SetProperty(ref countLikes, value);
        }

        public bool ILike
        {
            get => iLike;
            set => SetProperty(ref iLike, value);
        }

        public JoinLifeArticleItem(ArticleContent content)
        {
            // A null content leaves the texts null, the flags false, the counters zero and
            // Sections empty.
            if (content == null)
            {
                return;
            }

            IdArticle = content.ContentId;
            TitleContent = content.Content?.Title;
            AllowsComments = content.AllowsComments;
            AllowsLikes = content.AllowsLikes;
            CountComments = content.CountComments;
            CountLikes = content.CountLikes;
            ILike = content.ILike;

            var fields = content.Content?.ContentFields;
            // The first "title" field value wins; otherwise the content's own title is used, which
            // is also kept in TitleContent.
            Title = fields?.FirstOrDefault(f => f?.Path == TITLE_PATH)?.Value?.FirstOrDefault() ?? TitleContent;
            Description = fields?.FirstOrDefault(f => f?.Path == DESCRIPTION_PATH)?.Value?.FirstOrDefault();
            // With no fields, Sections keeps its initial empty list; otherwise it is replaced by a
            // new list with one item per non-null group. For example, a section field with three
            // groups, one of them null, gives two sections.
            if (fields != null)
            {
                Sections = fields.Where(f => f?.Path == SECTION_PATH && f.ContentFields != null)
                    .SelectMany(f => f.ContentFields)
                    .Where(g => g != null)
                    .Select(g => new JoinLifePodcastSectionItem(g))
                    .ToList();
            }
        }
    }
}
