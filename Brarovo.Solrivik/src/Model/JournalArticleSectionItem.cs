/*
 * Reads one section of a Journal article from a group of content fields in a single pass. The
 * subtitle and the HTML text come from each field's first value, and the image is built through
 * JournalArticleItem.CreateMediaItem.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Service.Model.ContentGraphQL;

namespace Brarovo.Solrivik.Model
{
    /// <summary>
    /// A section of a Journal article: subtitle, text (HTML) and image.
    /// </summary>
    public class JournalArticleSectionItem : ObservableObject
    {
        private const string SUBTITLE_PATH = "subtitle";
        private const string TEXT_PATH = "text";
        private const string IMAGE_PATH = "image";

        public string Subtitle { get; }

        public string Text { get; }

        public JournalMediaItem ImageMediaItem { get; }

        public JournalArticleSectionItem(IEnumerable<ContentField> fields)
        {
            // A null group leaves all three properties null; if a path repeats, the last field
            // wins.
            foreach (var field in fields ?? Enumerable.Empty<ContentField>())
            {
                switch (field?.Path)
                {
                    case SUBTITLE_PATH:
                        Subtitle = field.Value?.FirstOrDefault();
                        break;
                    case TEXT_PATH:
                        Text = field.Value?.FirstOrDefault();
                        break;
                    case IMAGE_PATH:
                        // May be a video item when the media's versions are video, and is null
                        // when the field has no media.
                        ImageMediaItem = JournalArticleItem.CreateMediaItem(field.Media?.FirstOrDefault());
                        break;
                }
            }
        }
    }
}
