/*
 * Builds one podcast section of the JoinLife home from a group of content fields. The texts and
 * the image come from the first field with each path, and every group under any "podcast" field
 * becomes a JoinLifePodcastItem, in content order.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// A section with a picture, its title and subtitle and its audios (one for each entry of its
    /// "podcast" group).
    /// </summary>
    public class JoinLifePodcastSectionItem : ObservableObject
    {
        private const string TITLE_PATH = "title";
        private const string SUBTITLE_PATH = "subtitle";
        private const string IMAGE_PATH = "image";
        private const string PODCAST_PATH = "podcast";

        public string Title { get; }
        public string Subtitle { get; }
        public JoinLifeMediaItem ImageMediaItem { get; }
        public IList<JoinLifePodcastItem> Audios { get; }

        public JoinLifePodcastSectionItem(IEnumerable<ContentField> fields)
        {
            Title = fields?.FirstOrDefault(f => f?.Path == TITLE_PATH)?.Value?.FirstOrDefault();
            Subtitle = fields?.FirstOrDefault(f => f?.Path == SUBTITLE_PATH)?.Value?.FirstOrDefault();
            // Built even without an image field, so ImageMediaItem is never null.
            ImageMediaItem = new JoinLifeMediaItem(fields?.FirstOrDefault(f => f?.Path == IMAGE_PATH)?.Media?.FirstOrDefault()?.Url);
            // A null group yields an empty list. Podcast fields without sub-fields and null groups
            // are skipped; e.g. one "podcast" field with 3 groups gives 3 audios.
            Audios = (fields ?? Enumerable.Empty<ContentField>())
                .Where(f => f?.Path == PODCAST_PATH && f.ContentFields != null)
                .SelectMany(f => f.ContentFields)
                .Where(g => g != null)
                .Select(g => new JoinLifePodcastItem(g))
                .ToList();
        }
    }
}
