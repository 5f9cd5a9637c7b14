/*
 * Builds the JoinLife home model from an article's content fields, matching each field by its
 * path. Each plain text is the first value of the first field with its path. Grouped paths are
 * flattened by Groups into sub-field lists, and each list becomes a JoinLifeHomeCardItem or a
 * JoinLifePodcastSectionItem, which reads its own fields the same way. All values are set once in
 * the constructor and have no setters.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// The JoinLife home: its title and description, the pill on top, the article cards and the
    /// podcast sections, read from the home content by path.
    /// </summary>
    public class JoinLifeHeaderHomeItem : ObservableObject
    {
        private const string TITLE_PATH = "title";
        private const string DESCRIPTION_PATH = "description";
        private const string CONTACT_PATH = "contact";
        private const string HOME_PILL_PATH = "homePill";
        private const string ARTICLE_PATH = "article";
        private const string PODCAST_SECTION_PATH = "podcastSection";

        public string Title { get; }
        public string Description { get; }
        public string Contact { get; }
        public JoinLifeHomeCardItem HomePill { get; }
        public IList<JoinLifeHomeCardItem> Articles { get; }
        public IList<JoinLifePodcastSectionItem> PodcastsSections { get; }

        public JoinLifeHeaderHomeItem(ArticleContent content)
        {
            // A null content or a missing field list gives an empty sequence instead of throwing,
            // so the texts end up null, the lists empty and HomePill null.
            var fields = content?.Content?.ContentFields ?? Enumerable.Empty<ContentField>();
            Title = fields.FirstOrDefault(f => f?.Path == TITLE_PATH)?.Value?.FirstOrDefault();
            Description = fields.FirstOrDefault(f => f?.Path == DESCRIPTION_PATH)?.Value?.FirstOrDefault();
            Contact = fields.FirstOrDefault(f => f?.Path == CONTACT_PATH)?.Value?.FirstOrDefault();
            // Only the first homePill group is used; any later ones are ignored.
            HomePill = Groups(fields, HOME_PILL_PATH).Select(g => new JoinLifeHomeCardItem(g)).FirstOrDefault();
            Articles = Groups(fields, ARTICLE_PATH).Select(g => new JoinLifeHomeCardItem(g)).ToList();
            PodcastsSections = Groups(fields, PODCAST_SECTION_PATH).Select(g => new JoinLifePodcastSectionItem(g)).ToList();
        }

        /// <summary>
        /// Collects the groups of every field with the given path, in order; e.g. two "article"
        /// fields with 2 and 3 groups give 5 groups. Fields without sub-fields and null groups are
        /// skipped.
        /// </summary>
        private static IEnumerable<IEnumerable<ContentField>> Groups(IEnumerable<ContentField> fields, string path)
        {
            return fields.Where(f => f?.Path == path && f.ContentFields != null).SelectMany(f => f.ContentFields).Where(g => g != null);
        }
    }
}
